/*
 * Supplies demographic variables for latent class analysis from one of two sources: a named
 * demographics file, or labels embedded in a CHO data file. Every query checks the named file
 * first and uses CHO data only when the name is empty or the file is missing. Initialize links the
 * CBC data, caches its CHO labels and keeps that cache current when the data file changes.
 * Per-respondent values come only from the named file, and only after ReadDemographicFile has
 * loaded it. Renaming the file raises a change event and marks the object dirty, and QueryErrors
 * reports a missing, open or wrongly extended file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Serialization;

using BRASATEC.Application;
using BRASATEC.Data;
using BRASATEC.Data.IO;
using BRASATEC.Data.CBC;

namespace BRASATEC.Analysis.CBC.LatentClass
{
    public class DemographicData : IRequireApplicationSettings, IDemographicData, ISupportDirtyEvents, ISupportErrorQueries
    {
        #region -- Public Variables --

        /// <summary>
        /// Empty by default. SetDemographicFile compares names without regard to case.
        /// </summary>
        public string DemographicsFile { get; set; }

        /// <summary>
        /// Raised only by SetDemographicFile, and only when the name actually changes.
        /// </summary>
        public event EventHandler DemographicFileChanged;

        #endregion

        /// <summary>
        /// Holds the labels extracted from the current CHO data file. It stays empty when there is
        /// no CBC data or the data file is not CHO.
        /// </summary>
        List<string> lstChoDemographicLabels = new List<string>();

        #region -- Private Variables --

        /// <summary>
        /// Stays null until ReadDemographicFile runs. GetRespondent then returns false, and
        /// RespondentIDs needs the file loaded first.
        /// </summary>
        private DemographicFile filDemographics = null;

        ICBCData CBCData = null;

        private bool bIsDirty;

        #endregion



        #region -- Construction --

        public DemographicData()
        {
            this.DemographicsFile = string.Empty;
        }

        /// <summary>
        /// If data is null, the CHO fallback stays off and the cache stays empty.
        /// </summary>
        public void Initialize(ICBCData data)
        {
            this.CBCData = data;

            if (CBCData != null)
            {
                // Keeps the label cache in step with every later change of the data file.
                CBCData.DataFileChanged += new EventHandler((sender, e) =>
                {
                    if (CBCData.GetFileType() == DataFileTypes.CHO)
                    {
                        var labels = ChoDemographicExtractor.RetrieveDemographicLabels(CBCData.GetDataFile());
                        // A file without labels empties the cache, so no labels of the previous
                        // file are kept.
                        lstChoDemographicLabels = labels != null ? labels.ToList() : new List<string>();
                    }
                    else
                    {
                        lstChoDemographicLabels.Clear();
                    }
                });

                // Fills the cache once for the data file already loaded, using the same rule as
                // the handler.
                if (CBCData.GetFileType() == DataFileTypes.CHO)
                {
                    var labels = ChoDemographicExtractor.RetrieveDemographicLabels(CBCData.GetDataFile());
                    lstChoDemographicLabels = labels != null ? labels.ToList() : new List<string>();
                }
                else
                {
                    lstChoDemographicLabels.Clear();
                }
            }
        }

        #endregion

        #region -- Public Methods --

        /// <summary>
        /// Provides CurrentCulture for parsing the demographics file, so it must be set before
        /// labels, categories or respondent data are read. It is excluded from XML serialization.
        /// </summary>
        [XmlIgnore]
        public IApplicationSettings ApplicationSettings { get; set; }

        public string GetDemographicFile()
        {
            return this.DemographicsFile;
        }

        /// <summary>
        /// Names that differ only in case, such as "Demo.csv" and "demo.CSV", count as equal and
        /// trigger nothing. The return value is the dirty flag, which can still be true from an
        /// earlier change even when the name did not change.
        /// </summary>
        public bool SetDemographicFile(string strDemoFile)
        {
            if (string.Compare(this.DemographicsFile, strDemoFile, true) != 0)
            {
                this.DemographicsFile = strDemoFile;

                if (this.DemographicFileChanged != null)
                {
                    this.DemographicFileChanged(this, EventArgs.Empty);
                }

                this.SetDirty();
            }

            return this.bIsDirty;
        }

        /// <summary>
        /// CHO data counts as available only when at least one label was cached.
        /// </summary>
        public bool IsDemographicDataAvailable
        {
            get
            {
                if (!string.IsNullOrEmpty(DemographicsFile) && File.Exists(DemographicsFile))
                {
                    return true;
                }
                else if (CBCData != null && CBCData.GetFileType() == DataFileTypes.CHO && lstChoDemographicLabels.Count > 0)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Unlike availability, the CHO branch returns the cached list even when it is empty, and
        /// it returns the cache itself.
        /// </summary>
        public IEnumerable<string> DemographicLabels
        {
            get
            {
                if (!string.IsNullOrEmpty(DemographicsFile) && File.Exists(DemographicsFile))
                {
                    return DemographicFile.GetVariableLabels(DemographicsFile, this.ApplicationSettings.CurrentCulture);
                }
                else if (CBCData != null && CBCData.GetFileType() == DataFileTypes.CHO)
                {
                    return this.lstChoDemographicLabels;
                }

                return new string[0];
            }
        }

        /// <summary>
        /// Rebuilds the whole label list on each call. An index past the end gives null, while a
        /// negative index throws from the list indexer.
        /// </summary>
        public string GetDemographicLabel(int idx)
        {
            List<string> aLabels = DemographicLabels.ToList();
            if (idx < aLabels.Count)
            {
                return aLabels[idx];
            }

            return null;
        }

        /// <summary>
        /// CHO categories are read from the data file on each access and are not cached.
        /// </summary>
        public IEnumerable<int> DemographicCategories
        {
            get
            {
                if (!string.IsNullOrEmpty(DemographicsFile) && File.Exists(DemographicsFile))
                {
                    return DemographicFile.BuildDemographicCategories(DemographicsFile, this.ApplicationSettings.CurrentCulture);
                }
                else if (CBCData != null && CBCData.GetFileType() == DataFileTypes.CHO)
                {
                    return ChoDemographicExtractor.RetrieveDemographicCategories(CBCData.GetDataFile());
                }

                return new int[0];
            }
        }

        public IEnumerable<string> RespondentIDs
        {
            get
            {
                return this.filDemographics.RespondentIDs;
            }
        }

        /// <summary>
        /// Parses the named file with the current culture and replaces any data loaded earlier.
        /// </summary>
        public void ReadDemographicFile(IProgressMeter progress)
        {
            this.filDemographics = DemographicFile.Open(this.DemographicsFile, this.ApplicationSettings.CurrentCulture, progress);
        }

        /// <summary>
        /// Returns false with a null array when no file is loaded or the ID is not found in it.
        /// </summary>
        public bool GetRespondent(string strRespID, out double[] adDemographics)
        {
            if (this.filDemographics == null)
            {
                adDemographics = null;
                return false;
            }

            var rdmdRespondent = this.filDemographics[strRespID];
            if (rdmdRespondent == null)
            {
                adDemographics = null;
                return false;
            }

            adDemographics = rdmdRespondent.Variables;
            return true;
        }

        #endregion

        #region IDirty

        public event DirtyEventHandler DirtyChanged;

        [XmlIgnore]
        public bool IsDirty
        {
            get { return this.bIsDirty; }
        }

        /// <summary>
        /// SetDirty always raises the event with Dirty and ClearDirty with NotDirty, because the
        /// check mirrors the flag just set.
        /// </summary>
        public void SetDirty()
        {
            this.bIsDirty = true;

            if (this.DirtyChanged != null)
            {
                this.DirtyChanged(this, this.bIsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
            }
        }

        public void ClearDirty()
        {
            this.bIsDirty = false;

            if (this.DirtyChanged != null)
            {
                this.DirtyChanged(this, this.bIsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
            }
        }

        #endregion

        #region IErrorQuery Members

        /// <summary>
        /// Checks run only when a file name is set, in this order: existence, open in another
        /// program (only while this object has not loaded it), then extension.
        /// </summary>
        public IEnumerable<ErrorQueryInfo> QueryErrors(object obj = null)
        {
            var list = new ErrorQueryList();

            if (!string.IsNullOrEmpty(DemographicsFile))
            {
                if (!File.Exists(DemographicsFile))
                {
                    list.Add("Error: The demographic data file does not exist.");
                }
                else if (this.filDemographics == null && FileHelpers.IsFileOpen(DemographicsFile))
                {
                    list.Add(ErrorQueryType.Warning, "The demogaphic data file '{0}' is open in another application.", DemographicsFile);
                }
                else
                {
                    // For example "data.csv" gives "*.csv" to match the filter patterns.
                    var extension = string.Format("*{0}", Path.GetExtension(DemographicsFile));

                    // The filter is expected to hold description|pattern pairs, so an odd count
                    // cannot be parsed, and that exception leaves this method.
                    var filters = DemographicFile.FileFilter.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    if (filters.Length % 2 == 1)
                    {
                        throw new Exception("The file filter could not be parsed correctly.");
                    }

                    var extensions = new List<string>();

                    // Odd positions hold the patterns, for example "CSV files|*.csv;*.txt" yields
                    // "*.csv" and "*.txt".
                    for (int i = 1; i < filters.Length; i += 2)
                    {
                        extensions.AddRange(filters[i].Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
                    }

                    var bFound = false;
                    foreach (var item in extensions) 
                    {
                        // Matching trims spaces and ignores case.
                        if (string.Compare(item.Trim(), extension, true) == 0)
                        {
                            bFound = true;
                            break;
                        }
                    }

                    if (!bFound)
                    {
                        list.Add("Error: The response file requires one of the following extensions: {0}", string.Join("; ", extensions.ToArray()));
                    }
                }
            }

            return list;
        }

        #endregion
    }
}
