/*
 * Holds one task read from a choice file and fills it through ReadTask. ReadTask asks an
 * IChoiceFile reader for one task by index; GetTask fills the counts, a flat array of concept
 * values, the responses, the dual-none answer and the times through ref arguments. ReadTask then
 * converts the none option and dual answer through ChoiceDataFile and unpacks the flat values into
 * a concept-by-attribute grid. The properties only get and set the fields, and Dispose drops the
 * two arrays.
 */
using System;
using CoLegacyFileLib;

namespace LClassWin.LClassProject
{
	/// <summary>
	/// This class holds a single task read from a CHO file
	/// </summary>
	internal class ChoiceTask : IDisposable
	{
		private ChoiceTaskType enumTaskType;
		private ChoiceTaskNoneOption enumNoneOption;
		private double[,] aadConcepts;
		private int iNumConcepts;
		private int iNumAttsPerConcept;
		private double[] adResponses;
		private int iNumResponses;
		/// <summary>
		/// Starts at 1, and ReadTask sets it to 1 again, so a freshly read task always carries
		/// weight 1 until a caller changes it.
		/// </summary>
		private double dTaskWeight = 1;
		private int iResponseTime;
		private string strTaskLabel = string.Empty;
		/// <summary>
		/// Stays WouldNotBuy only until ReadTask overwrites it with the converted answer from the
		/// file.
		/// </summary>
		private DualNoneResponse enumDualResponseChoice = DualNoneResponse.WouldNotBuy;
		private int iDualResponseTime;

		#region Properties
		public string TaskLabel
		{
			get
			{
				return strTaskLabel;
			}
			set
			{
				strTaskLabel = value;
			}
		}

		public ChoiceTaskType TaskType
		{
			get
			{
				return enumTaskType;
			}
			set
			{
				enumTaskType = value;
			}
		}

		public ChoiceTaskNoneOption NoneOption
		{
			get
			{
				return enumNoneOption;
			}
			set
			{
				enumNoneOption = value;
			}
		}

		public int NumConcepts
		{
			get
			{
				return iNumConcepts;
			}
			set
			{
				iNumConcepts = value;
			}
		}

		public int NumAttsPerConcept
		{
			get
			{
				return iNumAttsPerConcept;
			}
			set
			{
				iNumAttsPerConcept = value;
			}
		}

		public double[,] Concepts
		{
			get
			{
				return aadConcepts;
			}
			set
			{
				aadConcepts = value;
			}
		}

		public int NumResponses
		{
			get
			{
				return iNumResponses;
			}
			set
			{
				iNumResponses = value;
			}
		}

		public double[] Responses
		{
			get
			{
				return adResponses;
			}
			set
			{
				adResponses = value;
			}
		}

		/// <summary>
		/// The weight given to responses for the tasks.
		/// </summary>
		/// <remarks>
		/// This property allows the user to give some tasks
		/// more inpact on the final utilities than others.
		/// </remarks>
		public double TaskWeight
		{
			get
			{
				return dTaskWeight;
			}
			set
			{
				dTaskWeight = value;
			}
		}

		public int ResponseTime
		{
			get
			{
				return iResponseTime;
			}
			set
			{
				iResponseTime = value;
			}
		}

		public DualNoneResponse DualResponseChoice
		{
			get
			{
				return enumDualResponseChoice;
			}
			set
			{
				enumDualResponseChoice = value;
			}
		}

		public int DualResponseTime
		{
			get
			{
				return iDualResponseTime;
			}
			set
			{
				iDualResponseTime = value;
			}
		}
		#endregion

		#region Operators
		public static explicit operator ChoiceTaskList.ChoiceTaskListItem(ChoiceTask oTask)
		{
			// The third argument is true exactly when the task type is Random.
			return new ChoiceTaskList.ChoiceTaskListItem(oTask.TaskLabel, oTask.TaskType, oTask.enumTaskType == ChoiceTaskType.Random);
		}
		#endregion

		#region Constructors
		public ChoiceTask()
		{
			
		}
		#endregion

        #region Read Task
        /// <summary>
		/// Reads a choice task from a CHO file
		/// </summary>
		/// <param name="iTaskIdx">The index of the task to read.</param>
		/// <param name="strTaskLabel">The label of the task to read.</param>
		/// <param name="enumTaskType">The type of task read.</param>
		/// <returns>The parsed task.</returns>
		public static ChoiceTask ReadTask(IChoiceFile reader, int iTaskIdx, string strTaskLabel, ChoiceTaskType enumTaskType)
		{
			int iTaskConcepts = 0;
			int iTaskAttsPerConcept = 0;
		    double[] concepts = null;
			double[] resp = null;
			// Every local here is only a starting value; GetTask overwrites them all through ref.
			ENUM_LEGACY_DUAL_NONE_RESPONSE enumDualResponse = 0;
			int iResponseTime = 0;
			int iDualResponseTime = 0;
            reader.GetTask(iTaskIdx,
						ref iTaskConcepts,
						ref iTaskAttsPerConcept,
					    ref concepts,
						ref resp,
						ref enumDualResponse,
						ref iResponseTime,
						ref iDualResponseTime);

            // The check runs before any array is allocated, so a task of 1001 concepts throws
            // while one of 1000 passes.
            if (iTaskConcepts > 1000)
            {
                throw new Exception("A task has more concepts than allowed by your license.");
            }

			ChoiceTask oTask = new ChoiceTask();
			oTask.strTaskLabel = strTaskLabel;
			oTask.enumTaskType = enumTaskType;
			// The none option comes from the reader as a whole, not from this task's data.
			oTask.enumNoneOption = ChoiceDataFile.ConvertNoneOption(reader.GetNoneOption());
			oTask.iNumConcepts = iTaskConcepts;
			oTask.iNumAttsPerConcept = iTaskAttsPerConcept;
			oTask.dTaskWeight = 1;
			oTask.iResponseTime = iResponseTime;
			oTask.iDualResponseTime = iDualResponseTime;
			oTask.enumDualResponseChoice = ChoiceDataFile.ConvertDualNoneResponse(enumDualResponse);
			// Sized from the counts GetTask reported, so the flat concept array must hold at least
			// concepts times attributes values and the responses at least one per concept, or the
			// copy below throws.
			oTask.aadConcepts = new double[iTaskConcepts, iTaskAttsPerConcept];
			oTask.adResponses = new double[iTaskConcepts];

			// The flat array is read row by row: with 4 attributes per concept, concept 1,
			// attribute 2 comes from index 1*4+2 = 6.
			int iRespIdx = 0;
			for (int i = 0; i < iTaskConcepts; i++)
			{
				for (int j = 0; j < iTaskAttsPerConcept; j++)
				{
				    oTask.aadConcepts[i, j] = concepts[iRespIdx++];
				}
				// Responses keep their own per-concept index, separate from the running index used
				// for concepts.
				oTask.adResponses[i] = resp[i];
			}

			return oTask;
		}
		#endregion

        #region Dispose
        /// <summary>
		/// Frees the memory used by the object
		/// </summary>
		public void Dispose()
		{
			// Only the references are dropped; afterwards Concepts and Responses return null while
			// the counts keep their values.
			aadConcepts = null;
			adResponses = null;
		}
        #endregion
    }
} // namespace LClassWin.LClassProject
