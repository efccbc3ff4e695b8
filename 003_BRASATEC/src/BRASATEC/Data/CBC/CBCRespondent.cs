using System;
using CoLegacyFileLib;

namespace LClassWin.LClassProject
{
	/// <summary>
	/// Respondent read from an .CHO binary legacy file.
	/// </summary>
	internal class CBCRespondent : IDisposable
	{
		#region Member Variables
		/// <summary>
		/// Shared by every instance so the error handler can name the last respondent whose header
		/// was read, even after the new object is abandoned.
		/// </summary>
		static int iLastRespondent = -1;
		int iRespondentNumber;
		double[] adDemographics;
		int iNumAttsPerConcept;
		int iNumTasks;
		ChoiceTaskNoneOption enumNoneOption;
		ChoiceTask[] aoTasks;
        #endregion

        #region Properties
        /// <summary>
        /// Returns the respondent's identification number.
        /// </summary>
        public int RespondentNumber
		{
			get
			{
				return iRespondentNumber;
			}
		}

		/// <summary>
		/// Returns the number of demographics information
		/// supplied by the respondent.
		/// </summary>
		public int NumDemographics
		{
			get
			{
				// Throws if read before a respondent has been filled, because the array is still
				// null.
				return adDemographics.Length;
			}
		}

		/// <summary>
		/// Returns the array of supplemental demographic
		/// information provided by the respondent.
		/// </summary>
		public double[] Demographics
		{
			get
			{
				return adDemographics;
			}
		}

		/// <summary>
		/// Returns the number of tasks supplied by the
		/// respondent.
		/// </summary>
		public int NumTasks
		{
			get
			{
				return iNumTasks;
			}
		}

		/// <summary>
		/// Returns the number of atributes each
		/// concept contains.
		/// </summary>
		public int NumAttsPerConcept
		{
			get
			{
				return iNumAttsPerConcept;
			}
		}

		/// <summary>
		/// Returns the None option used in each task for the
		/// respondent.
		/// </summary>
		public ChoiceTaskNoneOption NoneOption
		{
			get
			{
				return enumNoneOption;
			}
		}

		/// <summary>
		/// Returns the respondent's tasks.
		/// </summary>
		public ChoiceTask[] Tasks
		{
			get
			{
				return aoTasks;
			}
		}
        #endregion

        #region Constructors
        public CBCRespondent()
		{
		
		}
		#endregion

		#region Methods
		/// <summary>
		/// Resets the existing data to null.
		/// </summary>
		private void Reset()
		{
			iRespondentNumber = 0;
			adDemographics = null;
			iNumAttsPerConcept = 0;
			iNumTasks = 0;
			enumNoneOption = ChoiceTaskNoneOption.NotPresent;
			aoTasks = null;
		}

		/// <summary>
		/// Reads a respondent from a choice file.
		/// </summary>
		/// <param name="reader">The file reader with the open file.</param>
		/// <param name="resp">The respondent read from the file.</param>
		public static bool ReadFromFile(IChoiceFile reader, ref CBCRespondent resp)
		{
			try
			{
				// A fresh object replaces whatever the caller passed, so a false return still
				// leaves resp pointing at an empty respondent.
				resp = new CBCRespondent();
				if (!reader.ReadNextRespondent(ref resp.iRespondentNumber,
											   ref resp.adDemographics,
											   ref resp.iNumTasks,
											   ref resp.iNumAttsPerConcept))
				{
					// False means no respondent remained in the file; it is not an error and
					// nothing is cached.
					return false;
				}
				// Cached before any task is read so a failure inside a task reports this
				// respondent rather than the previous one.
				CacheLastRespondent(resp.iRespondentNumber);
				resp.enumNoneOption = ChoiceDataFile.ConvertNoneOption(reader.GetNoneOption());
				resp.aoTasks = new ChoiceTask[resp.iNumTasks];
				// Task labels are numbered from 1, so the first task becomes Task1, and every task
				// read here is marked Random.
				for (int iTask = 0; iTask < resp.iNumTasks; iTask++)
				{
                    resp.aoTasks[iTask] = ChoiceTask.ReadTask(reader, iTask, string.Format("Task{0}", iTask + 1), ChoiceTaskType.Random);
				}
			}
			catch (System.Exception ex)
			{
				string strError;
				// Until the first header is read the cached number is still -1, so an error then
				// reports respondent -1.
				strError = string.Format("The following error occurred while reading respondent {0}:\n", iLastRespondent);
				strError += ex.Message;
				// The original exception type and stack are replaced by a plain Exception carrying
				// only the combined message.
				throw new Exception(strError);
			}

			return true;
		}

		/// <summary>
		/// Keeps track of the current respondent read from the file.  This is
		/// used to print respondent read errors on the correct respondent.
		/// </summary>
		private static void CacheLastRespondent(int iRespondentNumber)
		{
			iLastRespondent = iRespondentNumber;
		}

		/// <summary>
		/// Frees meomry used by the object.
		/// </summary>
		public void Dispose()
		{
			adDemographics = null;
			aoTasks = null;
		}
		#endregion
	}
} // namespace LClassWin.LClassProject.
