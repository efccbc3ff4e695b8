using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using BRASATEC.Application;

namespace BRASATEC.Data.CBC
{
    /// <summary>
    /// The kinds of choice data a project reads: a legacy .cho/.chs file (LegacyChoiceFileReader),
    /// one CSV file (CSVChoiceFile), or a CSV design with a CSV response file (DualCSVChoiceFile).
    /// </summary>
    public enum DataFileTypes
    {
        CHO,
        SingleCSV,
        DualCSV
    }

    /// <summary>
    /// Whether the tasks offer a none alternative: not at all, as the last concept of each task,
    /// or as a second question after the choice (dual response).
    /// </summary>
    public enum ChoiceTaskNoneOption
    {
        NotPresent,
        Present,
        DualResponse
    }

    /// <summary>
    /// What the responses of a task hold: the one chosen concept (Choice), allocations to the
    /// concepts as in constant sum data (Rating), or the best and the worst concept (BestWorst).
    /// </summary>
    public enum ChoiceTaskResponseType
    {
        Choice,
        Rating,
        BestWorst
    }

    /// <summary>
    /// Whether or not the task is a random or fixed task.
    /// Any task read from an attribute-based CBC file will
    /// be random tasks.  Only tasks read from a CBC legacy
    /// file will be listed as FIXED.
    /// </summary>
    public enum ChoiceTaskType
    {
        Random,
        Fixed
    }

    /// <summary>
    /// Dual response of none for a task with a DUAL NONE option.
    /// </summary>
    public enum DualNoneResponse
    {
        Missing,
        WouldNotBuy,
        WouldBuy
    }

    /// <summary>
    /// The choice data of a project: its files, and the respondents read from them.
    /// </summary>
    public interface ICBCData
    {
        DataFileTypes GetFileType();

        ChoiceTaskNoneOption GetNoneOption();

        ChoiceTaskResponseType GetResponseType();

        string GetDataFile();

        /// <summary>
        /// The response file of dual CSV data; empty for the other types.
        /// </summary>
        string GetRespondentFile();

        /// <summary>
        /// The data files, one line each.
        /// </summary>
        string GetDataFileString();

        /// <summary>
        /// Reads the whole data file and describes it.
        /// </summary>
        string GetSummary(IStatus status);

        void OpenDataFile();

        bool ReadNextRespondent(out CBCRespondent respondent);

        void CloseDataFile();

        event EventHandler DataFileChanged;
    }

    /// <summary>
    /// The choice tasks of a project and which of them are estimated.
    /// </summary>
    public interface IChoiceTaskListInfo
    {
        int TaskCount { get; }

        int IncludedTaskCount { get; }

        IEnumerable<string> IncludedTaskLabels { get; }

        /// <summary>
        /// The tasks in data file order; the items are the live ones.
        /// </summary>
        CBCData.ChoiceTaskListItem[] TaskInfoList { get; }

        /// <summary>
        /// Rebuilds the task list from the data file, every task included.
        /// </summary>
        void BuildTaskList();
    }

    /// <summary>
    /// The choice data of a project. The none option and the response type of a .cho/.chs or
    /// single CSV file are found from the file when first asked for (a .chs file holds
    /// allocations); those of dual CSV data are set by the user.
    /// </summary>
    public class CBCData : DirtyEventSource, ICBCData, IChoiceTaskListInfo, ISupportErrorQueries, IRequireApplicationSettings
    {
        /// <summary>
        /// An information structure for one task
        /// </summary>
        public class ChoiceTaskListItem
        {
            public string TaskLabel;
            public ChoiceTaskType TaskType;
            /// <summary>
            /// Include/exclude selection
            /// </summary>
            public bool IncludeTask;

            /// <summary>
            /// Default ctor to satisfy serialization needs
            /// </summary>
            public ChoiceTaskListItem()
            {
            }

            public ChoiceTaskListItem(string strLabel, ChoiceTaskType enumType, bool bInclude)
            {
                TaskLabel = strLabel;
                TaskType = enumType;
                IncludeTask = bInclude;
            }
        }

        private string strDetectedFile;
        private IEnumerator<CBCRespondent> oRespondents;

        public DataFileTypes FileType { get; set; }

        public string DataFile { get; set; } = string.Empty;

        public string RespondentFile { get; set; } = string.Empty;

        public ChoiceTaskNoneOption NoneOption { get; set; }

        public ChoiceTaskResponseType ResponseType { get; set; }

        public ChoiceTaskListItem[] TaskInfoList { get; set; } = new ChoiceTaskListItem[0];

        [XmlIgnore]
        public IApplicationSettings ApplicationSettings { get; set; }

        public event EventHandler DataFileChanged;

        #region Setters

        public void SetFileType(DataFileTypes enumType)
        {
            FileType = enumType;
            SetDirty();
        }

        public void SetDataFile(string strFile)
        {
            if (string.Compare(DataFile, strFile, true) != 0)
            {
                DataFile = strFile;
                if (DataFileChanged != null)
                    DataFileChanged(this, EventArgs.Empty);
                SetDirty();
            }
        }

        public void SetRespondentFile(string strFile)
        {
            RespondentFile = strFile;
            SetDirty();
        }

        public void SetNoneOption(ChoiceTaskNoneOption enumNone)
        {
            NoneOption = enumNone;
            SetDirty();
        }

        public void SetResponseType(ChoiceTaskResponseType enumResponse)
        {
            ResponseType = enumResponse;
            SetDirty();
        }

        #endregion

        #region ICBCData Members

        public DataFileTypes GetFileType()
        {
            return FileType;
        }

        public ChoiceTaskNoneOption GetNoneOption()
        {
            DetectFileOptions();
            return NoneOption;
        }

        public ChoiceTaskResponseType GetResponseType()
        {
            DetectFileOptions();
            return ResponseType;
        }

        /// <summary>
        /// Finds the none option and response type of a .cho/.chs or single CSV file once per file.
        /// </summary>
        private void DetectFileOptions()
        {
            if (FileType == DataFileTypes.DualCSV || string.Compare(strDetectedFile, DataFile, true) == 0 || !File.Exists(DataFile))
                return;
            strDetectedFile = DataFile;
            if (FileType == DataFileTypes.CHO)
            {
                NoneOption = LegacyChoiceFileReader.GetNoneOption(DataFile);
                ResponseType = string.Compare(Path.GetExtension(DataFile), ".chs", true) == 0 ? ChoiceTaskResponseType.Rating : ChoiceTaskResponseType.Choice;
            }
            else
            {
                NoneOption = CSVChoiceFile.GetQuickNoneOption(DataFile, ApplicationSettings.CurrentCulture);
                ResponseType = CSVChoiceFile.GetResponseType(DataFile, ApplicationSettings.CurrentCulture);
            }
        }

        public string GetDataFile()
        {
            return DataFile;
        }

        public string GetRespondentFile()
        {
            return RespondentFile;
        }

        public string GetDataFileString()
        {
            if (FileType == DataFileTypes.DualCSV)
                return string.Format("Design File: {0}\r\nResponse File: {1}", DataFile, RespondentFile);
            return string.Format("Data File: {0}", DataFile);
        }

        /// <summary>
        /// Counts the respondents, tasks and concepts of the data file; a read error becomes the
        /// summary. The status is not moved.
        /// </summary>
        public string GetSummary(IStatus status)
        {
            StringBuilder sbSummary = new StringBuilder(GetDataFileString() + "\r\n\r\n");
            try
            {
                int nRespondents = 0, nTasks = 0, nConcepts = 0, nAttributes = 0;
                OpenDataFile();
                CBCRespondent resp;
                while (ReadNextRespondent(out resp))
                {
                    nRespondents++;
                    nTasks += resp.TaskCount;
                    foreach (ChoiceTask task in resp.Tasks)
                    {
                        nConcepts += task.NumConcepts;
                        nAttributes = Math.Max(nAttributes, task.NumAttributes);
                    }
                }

                sbSummary.AppendFormat("Respondents: {0}\r\nTasks: {1}\r\nConcepts: {2}\r\nAttributes per concept: {3}\r\n", nRespondents, nTasks, nConcepts, nAttributes);
                sbSummary.AppendFormat("None option: {0}\r\nResponse type: {1}\r\n", GetNoneOption(), GetResponseType());
            }
            catch (Exception e)
            {
                sbSummary.Append(e.Message);
            }
            finally
            {
                CloseDataFile();
            }

            return sbSummary.ToString();
        }

        public void OpenDataFile()
        {
            CloseDataFile();
            switch (FileType)
            {
                case DataFileTypes.CHO:
                    oRespondents = LegacyChoiceFileReader.ReadRespondents(DataFile).GetEnumerator();
                    break;
                case DataFileTypes.SingleCSV:
                    oRespondents = CSVChoiceFile.ReadRespondents(DataFile, ApplicationSettings.CurrentCulture).GetEnumerator();
                    break;
                case DataFileTypes.DualCSV:
                    oRespondents = DualCSVChoiceFile.ReadRespondents(DataFile, RespondentFile, ApplicationSettings.CurrentCulture, NoneOption, ResponseType).GetEnumerator();
                    break;
            }
        }

        public bool ReadNextRespondent(out CBCRespondent respondent)
        {
            bool bRead = oRespondents.MoveNext();
            respondent = bRead ? oRespondents.Current : null;
            return bRead;
        }

        public void CloseDataFile()
        {
            if (oRespondents != null)
                oRespondents.Dispose();
            oRespondents = null;
        }

        #endregion

        #region IChoiceTaskListInfo Members

        [XmlIgnore]
        public int TaskCount
        {
            get { return TaskInfoList.Length; }
        }

        [XmlIgnore]
        public int IncludedTaskCount
        {
            get { return TaskInfoList.Count(t => t.IncludeTask); }
        }

        [XmlIgnore]
        public IEnumerable<string> IncludedTaskLabels
        {
            get { return TaskInfoList.Where(t => t.IncludeTask).Select(t => t.TaskLabel); }
        }

        public void BuildTaskList()
        {
            switch (FileType)
            {
                case DataFileTypes.CHO:
                    TaskInfoList = LegacyChoiceFileReader.BuildTaskList(DataFile).ToArray();
                    break;
                case DataFileTypes.SingleCSV:
                    TaskInfoList = CSVChoiceFile.BuildTaskList(DataFile, ApplicationSettings.CurrentCulture).ToArray();
                    break;
                case DataFileTypes.DualCSV:
                    TaskInfoList = DualCSVChoiceFile.BuildTaskList(DataFile, ApplicationSettings.CurrentCulture).ToArray();
                    break;
            }
            SetDirty();
        }

        #endregion

        #region ISupportErrorQueries Members

        public IEnumerable<ErrorQueryInfo> QueryErrors(object obj = null)
        {
            ErrorQueryList list = new ErrorQueryList();

            // Check out the input data files
            if (DataFile.Length == 0)
                list.Add("Error: No data file has been specified.");
            else if (!File.Exists(DataFile))
                list.Add("Error: The data file does not exist.");
            if (FileType == DataFileTypes.DualCSV && !File.Exists(RespondentFile))
                list.Add("Error: The response file does not exist.");

            // Task list
            if (TaskInfoList.Length == 0)
                list.Add("Error: There are no defined tasks.");
            else if (IncludedTaskCount == 0)
                list.Add("Error: All tasks have been excluded from analysis.");
            foreach (ChoiceTaskListItem task in TaskInfoList.Where(t => t.IncludeTask && t.TaskType == ChoiceTaskType.Fixed))
                list.Add(ErrorQueryType.Warning, "Warning: A fixed choice task '{0}' is included in the estimation.", task.TaskLabel);

            return list;
        }

        #endregion
    }
}
