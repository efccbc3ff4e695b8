using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using BRASATEC.Data;

namespace BRASATEC.Data.CBC
{
	/// <summary>
	/// A utility class for file manipulations
	/// </summary>
	public class ChoToChsConverter
	{
		private ChoToChsConverter()
		{
		}

		/// <summary>
		/// Reads and converts a .CHO file to a Syntax/User format
		/// </summary>
		/// <param name="strChs">The full path to the output chs file</param>
		/// <param name="strCho">The full path to the input cho file</param>
		/// <param name="strResponseFile">The full path to the sum responses file</param>
		/// <param name="achDelimiters">An array of delimiters to separate responses in the response file</param>
		/// <param name="strResults">Error text resulting from conversion</param>
		/// <returns>True upon success</returns>
		public static bool Convert(string strChs, string strCho, string strResponseFile, char[] achDelimiters, ref string strResults)
		{
			bool bSucceeded = true;

			// The output is opened before the try block, so an error while opening it propagates to
			// the caller instead of returning false; the data file is read in the loop.
			IEnumerable<CBCRespondent> respondents = LegacyChoiceFileReader.ReadRespondents(strCho);
			StreamWriter sw = new StreamWriter(strChs, false);

			try
			{
				string strError = string.Empty;
				ConstantSumResponses sumResponses = null;
				// An empty response file name means the allocation values come from each task's
				// own Responses array.
				if(strResponseFile != string.Empty)
				{
					sumResponses = ConstantSumResponses.ReadSumData(strResponseFile, achDelimiters, ref strError);
					if(sumResponses == null)
					{
						strResults = strError;
						// The general catch below sets strResults to this exception's message, the
						// same text, and the failure flag.
						throw new Exception(strResults);
					}
				}

				int iNone;
				foreach(CBCRespondent resp in respondents)
				{
					iNone = 0;
					if(resp.NoneOption == ChoiceTaskNoneOption.Present)
					{
						iNone = 1;					
					}
					else if(resp.NoneOption == ChoiceTaskNoneOption.DualResponse)
					{
						// A dual response none option is rejected at the respondent level before
						// anything is written for that respondent.
						strResults = "Using a dual response none option is not compatible with chip allocation.  Conversion cannot continue;";
						throw new Exception(strResults);
					}

					// Writes the respondent header: number, demographic count, attributes per
					// concept, task count, and 1 if a none option is present. Lines end with "\n"
					// rather than the platform newline.
					sw.Write("{0} {1} {2} {3} {4}\n", resp.ID, resp.Demographics.Length,
								resp.TaskCount > 0 ? resp.Tasks[0].NumAttributes : 0, resp.TaskCount, iNone);

					if(resp.Demographics.Length > 0)
					{
						foreach(double d in resp.Demographics)
						{
							sw.Write("{0} ", d);
						}
						sw.Write("\n");
					}

					// This index runs across all tasks of one respondent, so the response file
					// must list one value per concept in task order. Example: 3 tasks of 4
					// concepts need 12 values after the respondent number.
					int iRespIdx = 0;
					foreach(ChoiceTask task in resp.Tasks)
					{
						sw.Write("{0}\n", task.NumConcepts);

						for(int i = 0; i < task.NumConcepts; i++)
						{
							for(int j = 0; j < task.NumAttributes; j++)
							{
								sw.Write("{0} ", task.Concepts[i,j].ToString());
							}	

							if(sumResponses == null)
                            {                                
								sw.Write("{0}\n", task.Responses[i]);
                            }
							else
							{
								// The indexer throws ArgumentException for an unknown respondent
								// or a short line. The handler below turns that message into
								// strResults.
								sw.Write("{0}\n", sumResponses[int.Parse(resp.ID), iRespIdx++]);
							}
                        }

						// Writes the first concept with a nonzero response again, followed by an
						// all-zero none concept. WouldNotBuy gives that concept 0 and the none row
						// 1; otherwise the values are reversed.
						if(resp.NoneOption == ChoiceTaskNoneOption.DualResponse)
						{
							for(int k = 0; k < task.Responses.Length; k++)
							{
								if(task.Responses[k] != 0)
								{
									for(int l = 0; l < task.NumAttributes; l++)
									{
										sw.Write("{0} ", task.Concepts[k,l].ToString());
									}
									sw.Write("{0}\n", (task.DualResponseChoice == DualNoneResponse.WouldNotBuy) ? 0:1);
									for(int l = 0; l < task.NumAttributes; l++)
									{
										sw.Write("0 ");
									}
									sw.Write("{0}\n", (task.DualResponseChoice == DualNoneResponse.WouldNotBuy) ? 1:0);
									break;
								}
							}
						}
					}
				}
			}
			catch(ArgumentException e)
			{
				strResults = e.Message;
				bSucceeded = false;
			}
			catch(Exception e)
			{
				strResults = e.Message;
				bSucceeded = false;
			}

			if(sw != null)
				sw.Close();

			return bSucceeded;
		}
	}

	/// <summary>
	/// An internal class as a replacement for the response record in the CBC .RES file.
	/// Returns the numbers that were appended to the end of the choice worksheet
	/// data file.
	/// </summary>
	internal class ConstantSumResponses
	{
		Hashtable hashRespondents = new Hashtable();

		private ConstantSumResponses()
		{
		}

		/// <summary>
		/// Returns a response value from a respondent number and display number
		/// </summary>
		public double this[int iRespNum, int iIdx]
		{
			get
			{
				// Keys are the respondent numbers read from the first value on each response-file
				// line.
				ArrayList al = (ArrayList)hashRespondents[iRespNum];
				if(al == null)
				{
					throw new ArgumentException(string.Format("The respondent ({0}) was not found in the response file.", iRespNum));
				}

				if(iIdx >= al.Count)
				{
					throw new ArgumentException(string.Format("Respondent {0} is missing a value (#{1}) in the response file.  Please check the file to make sure it is complete.", iRespNum, iIdx+1));
				}

				return (double)al[iIdx];
			}
		}

		/// <summary>
		/// Reads the response file.
		/// </summary>
		public static ConstantSumResponses ReadSumData(string strFile, char[] achDelimiters, ref string strResults)
		{
			ConstantSumResponses cs = new ConstantSumResponses();
			StreamReader tr = null;

			try
			{
				// The reader detects the encoding from a byte order mark, if one is present.
				tr = new StreamReader(strFile, true);
				string strLine = tr.ReadLine();

				while(strLine != null)
				{
					if(strLine.Trim().Length > 0)
					{
						ArrayList al = new ArrayList();

						// Parse only numbers
						string[] astrTokens = strLine.Split(achDelimiters);
						// Empty tokens are skipped, so repeated delimiters or trailing delimiters
						// are allowed. Double.Parse uses the current culture and throws
						// FormatException on any other text.
						foreach(string strToken in astrTokens)
							if(strToken != null && strToken.Trim() != null && strToken.Trim().Length > 0)
								al.Add(Double.Parse(strToken));

						// There is one less value than a response string because
						// we are removing the respondent number
						if(al.Count > 0)
						{
							// The first number on the line is the respondent number, converted to
							// int by rounding. Example: "101 3 0 7" stores key 101 with the values
							// 3, 0 and 7.
							int iRespNum = Convert.ToInt32(al[0]);
							al.RemoveAt(0);

							// Duplicate respondent numbers are rejected, because later lookups
							// could not tell the two lines apart.
							if(cs.hashRespondents.ContainsKey(iRespNum))
							{
								throw new ArgumentException(string.Format("At least two respondents have the same respondent number ({0}).  Please correct this before continuing.",
									iRespNum));
							}

							cs.hashRespondents.Add(iRespNum, al);
						}
						// Ignore empty lines
					}

					strLine = tr.ReadLine();
				}
			}
			catch(ArgumentException e)
			{
				strResults = e.Message;
				cs = null;
			}
			catch(FormatException)
			{
				// The reported line is the count of respondents stored so far plus one, so blank
				// lines before the bad line are not counted.
				strResults =
					string.Format("An invalid symbol or delimiter was found in the response file at or near line {0}.", cs.hashRespondents.Count+1);
				cs = null;
			}
			catch(Exception)
			{
				strResults = "An unknown error has occurred.";
				cs = null;
			}

			if(tr != null)
				tr.Close();

			return cs;
		}
	}
}
