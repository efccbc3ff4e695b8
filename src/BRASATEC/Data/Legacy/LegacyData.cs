/*
 * Reads and writes legacy utility files made of whitespace-separated tokens: draw files (.dra) and
 * part-worth files (.hbu/.utl). LegacyUtilityDrawFileReader parses one draw record per call.
 * LegacyUtilityDrawFileDataProvider consumes that reader completely inside Open, copies every draw
 * into fixed-length binary records in a temp file, memory-maps the file, and then serves draws
 * back in file order through GetDraw. LegacyUtilityFileReader needs ReadHeader to run before
 * ReadNextRespondent, because the header tokens come first and the header sets the none-option
 * flag that respondent validation checks. LegacyUtilityFileWriter writes the same header layout
 * and respondent lines, deriving the parameter count from codings and interactions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;

using BRASATEC.Analysis;
using BRASATEC.Application;
using BRASATEC.Data;
using BRASATEC.Data.Conjoint;
using BRASATEC.Data.IO;

namespace BRASATEC.Data.Legacy
{
	#region LegacyUtilityDrawFileReader

	/// <summary>
	/// Counts inside each record decide how many tokens the reader consumes, so a caller gets
	/// exactly one draw per ReadNextDraw call.
	/// </summary>
	public class LegacyUtilityDrawFileReader : IDisposable
	{
		public static readonly string FileFilter = "Draw File (*.dra)|*.dra";
		public static readonly string FileExtension = ".dra";

		/// <summary>
		/// Null here means the reader is closed, and ReadNextDraw then returns false.
		/// </summary>
		TokenFileReader filData = null;
		string strDataFile = string.Empty;

		private LegacyUtilityDrawFileReader()
		{
		}

		public static LegacyUtilityDrawFileReader Open(string strDataFile)
		{
			return new LegacyUtilityDrawFileReader
			{
				strDataFile = strDataFile,
				filData = TokenFileReader.Open(strDataFile)
			};
		}

		/// <summary>
		/// Record token order is: respondent, fit, merged count, utility count, none flag, the
		/// merged tokens, then the utilities. Returns false when the reader is closed or no
		/// respondent token remains. Invalid tokens throw with the reader's current line and
		/// position.
		/// </summary>
		public bool ReadNextDraw
		(
			ref int iRespID,
			ref int iDraw,
			ref double dFit,
			ref bool bNone,
			ref double[] adUtilities
		)
		{
			if (filData == null)
				return false;

			string strToken;

			// respondent

			if ((strToken = filData.GetNextToken()) == null)
				return false;

			if(!strToken.IsPositiveInteger())
				throw new Exception(string.Format("The respondent number {0} on line {1}, position {2} is not valid.", strToken, filData.Line, filData.Token));

			iRespID = Convert.ToInt32(strToken);

			// fit stat

			string strFit = filData.GetNextToken();

			if (!strFit.IsNumber())
				throw new Exception(string.Format("The fit statistic {0} on line {1}, position {2} is not valid.", strFit, filData.Line, filData.Token));

			// The fit is stored as thousandths, so the token 850 yields 0.85.
			dFit = Convert.ToDouble(strFit, System.Globalization.CultureInfo.InvariantCulture)/1000;

			// merged variables

			string strMerged = filData.GetNextToken();

			if (!strMerged.IsPositiveInteger())
				throw new Exception(string.Format("The number of merged variables {0} on line {1}, position {2} is not valid.", strMerged, filData.Line, filData.Token));

			int iNumMerged = Convert.ToInt32(strMerged);

			// utilities

			string strNumUtilities = filData.GetNextToken();

			if (!strNumUtilities.IsPositiveInteger())
				throw new Exception(string.Format("The number of utilities {0} on line {1}, position {2} is not valid.", strNumUtilities, filData.Line, filData.Token));

			int iNumUtils = Convert.ToInt32(strNumUtilities);

			// none

			string strNone = filData.GetNextToken();

			if (!strNone.IsPositiveInteger())
				throw new Exception(string.Format("The none option {0} on line {1}, position {2} is not valid.", strNone, filData.Line, filData.Token));

			// Any nonzero none value sets bNone.
			bNone = Convert.ToInt32(strNone) != 0;

			// Reset so that records without exactly one merged variable report draw 0, which the
			// provider treats as "no sequence check".
			iDraw = 0;

			// A single merged variable is taken as the draw number, and a non-integer token there
			// leaves iDraw at 0 instead of throwing. With several merged variables, all of them
			// are consumed and ignored.
			if (iNumMerged == 1)
			{
				string strDraw = filData.GetNextToken();

				if (strDraw.IsPositiveInteger())
					iDraw = Convert.ToInt32(strDraw);
			}
			else if (iNumMerged > 0)
			{
				for (int i = 0; i < iNumMerged; i++)
					filData.GetNextToken();
			}

			// The utility count comes from each record, so arrays can differ between records. The
			// provider fixes its record size from the first one.
			List<double> lstUtilities = new List<double>();

			for (int i = 0; i < iNumUtils; i++)
			{
				string strUtil = filData.GetNextToken();

				if (!strUtil.IsNumber())
					throw new Exception(string.Format("The utility {0} on line {1}, position {2} is not valid.", strUtil, filData.Line, filData.Token));

				lstUtilities.Add(Convert.ToDouble(strUtil, System.Globalization.CultureInfo.InvariantCulture));
			}

			// A new array is assigned on every call, so arrays returned earlier are not
			// overwritten.
			adUtilities = lstUtilities.ToArray();

			return true;
		}

		/// <summary>
		/// Only the reference is cleared. After this, ReadNextDraw returns false.
		/// </summary>
		public void Close()
		{
			if (filData != null)
			{
				filData = null;
			}
		}

		public void Dispose()
		{
			Close();
		}
	}

	#endregion

	#region LegacyUtilityDrawFileDataProvider

	public class LegacyUtilityDrawFileDataProvider : IUtilityFileDataProvider
	{
		/// <summary>
		/// Reads the whole draw file eagerly before returning. Any failure is rewrapped with a
		/// file-level message. If progress reports a cancel, null is returned instead of a
		/// provider.
		/// </summary>
		public static LegacyUtilityDrawFileDataProvider Open(string strFile, BRASATEC.Application.IProgressMeter progress)
		{
			try
			{
				TraceTimer tt = new TraceTimer(string.Format("Open {0}", strFile));

				if (progress != null)
				{
					progress.EnableVisualProgress(false);
					progress.EnableCancel(true);
					progress.Begin();
				}

				LegacyUtilityDrawFileDataProvider provider = new LegacyUtilityDrawFileDataProvider();

				provider.DataFile = strFile;
				// The temp file holds one record per draw: respondent index (int), stored draw
				// index (int), fit (double), then the utilities (doubles).
				provider.strMMFFile = Path.GetTempFileName();

				System.Diagnostics.Trace.WriteLine("SequentialCSVDrawUtilityProvider created temp file {0}", provider.strMMFFile);

				using (LegacyUtilityDrawFileReader reader = LegacyUtilityDrawFileReader.Open(strFile))
				{
					int iRespID = 0;
					int iActualDraw = 0;
					double dUtilFit = 0;
					bool bNone = false;
					double[] adUtilities = null;

					using (BinaryWriter writer = new BinaryWriter(new FileStream(provider.strMMFFile, FileMode.Create, FileAccess.Write)))
					{
						int iLine = 1;
						int iDraw = 0;

						while (reader.ReadNextDraw(ref iRespID, ref iDraw, ref dUtilFit, ref bNone, ref adUtilities))
						{
							try
							{
								// set the number of utilities from the first record

								if (provider.iNumUtilities == 0)
								{
									provider.iNumUtilities = adUtilities.Length;
									// Size of one record: for 10 utilities it is 2*4 + 11*8 = 96
									// bytes. GetDraw addresses records by this fixed size.
									provider.iRecordLength = 2 * sizeof(int) + (provider.iNumUtilities + 1) * sizeof(double);
								}

								// add the respondent ID to a list, add a check to see that it is not already in there

								string strRespID = iRespID.ToString();

								// Respondents are stored as positions in lstRespIDs, found with a
								// linear search. A known ID reuses its index. A new ID is appended
								// and restarts the stored draw counter at 0.
								int iIndex = provider.lstRespIDs.IndexOf(strRespID);

								if (iIndex >= 0)
								{
									writer.Write(iIndex);
								}
								else
								{
									writer.Write(provider.lstRespIDs.Count);

									provider.lstRespIDs.Add(strRespID);
									iActualDraw = 0;
								}

								// When the file supplies a draw number, it must be one more than
								// the draws already written in this run. For example, draws 1, 2,
								// 3 are stored as 0, 1, 2. A draw number of 0 skips the check.
								if (iDraw != 0 && iActualDraw != iDraw - 1)
									throw new Exception("The draw number was not in the expected sequence.");

								writer.Write(iActualDraw);
								iActualDraw++;

								writer.Write(dUtilFit);

								for (int i = 0; i < adUtilities.Length; i++)
								{
									writer.Write(adUtilities[i]);
								}

								// Counts all records across all respondents, which DrawCount later
								// divides by the respondent count.
								provider.iDrawCount++;

								// iLine counts records, not text lines, because it advances once
								// per draw.
								iLine++;
							}
							catch (ArgumentException)
							{
								throw new ArgumentException(string.Format("On or near line {0}: There is a duplicate respondent number in the utility data.", iLine));
							}
							catch (FormatException)
							{
								throw new Exception(string.Format("On or near line {0}: One or more fields cannot be converted to numbers.", iLine));
							}
							catch (Exception ex)
							{
								throw new Exception(string.Format("On or near line {0}: {1}", iLine, ex.Message));
							}

							// Cancel is polled after each record is written.
							if (progress != null && progress.CheckForCancel())
							{
								return null;
							}
						}

						writer.Close();
					}
				}

				// The map is created only after the writer has been closed, so every record is
				// already on disk.
				provider.mmf = MemoryMappedFile.CreateFromFile(provider.strMMFFile, FileMode.Open);

				if (progress != null)
				{
					progress.End();
				}

				tt.Finish(false);

				return provider;
			}
			catch(IOException ex)
			{
				throw new IOException(string.Format("The file '{0}' could not be opened.  It may be open in another application.", strFile), ex);
			}
			catch (Exception ex)
			{
				throw new Exception(string.Format("An error occurred reading the utility file.  The file may be corrupted or have non-numeric values (excluding the header row).\n\nMore information: {0}", ex.Message));
			}
		}

		#region Fields

		string strMMFFile = string.Empty;

		MemoryMappedFile mmf;

		List<string> lstRespIDs = new List<string>();

		int iNumUtilities;
		int iRecordLength;
		int iDrawCount;
		/// <summary>
		/// Byte position of the next record to read. GetDraw advances it, so reads go strictly in
		/// sequence from the start of the temp file.
		/// </summary>
		long lOffset;

		/// <summary>
		/// The finalizer runs the same cleanup as Dispose, including deleting the temp file.
		/// </summary>
		~LegacyUtilityDrawFileDataProvider()
		{
			Dispose();
		}

		#endregion

		#region IUtilityDataProvider Members

		public string[] IDs
		{
			get { return lstRespIDs.ToArray(); }
		}

		public string Name
		{
			get { return "Legacy Draws"; }
		}

		public UtilityProviderType ProviderType
		{
			get { return UtilityProviderType.Sequential; }
		}

		public UtilityType UtilityType
		{
			get { return Analysis.UtilityType.LogitDraw; }
		}

		#endregion

		#region IUtilityFileDataProvider Members

		public bool SupportsFitStatistic
		{
			get { return true; }
		}

		public string FileFilter
		{
			get { return LegacyUtilityDrawFileReader.FileFilter; }
		}

		public string DataFile { get; private set; }

		#endregion

		#region IUtilityDraws Members

		public int RespondentCount
		{
			get { return lstRespIDs.Count; }
		}

		/// <summary>
		/// Assumes every respondent has the same number of draws; integer division means 1000
		/// records over 3 respondents gives 333. With no respondents this throws
		/// DivideByZeroException.
		/// </summary>
		public int DrawCount
		{
			get { return iDrawCount / lstRespIDs.Count; }
		}

		public System.Collections.Generic.IEnumerable<string> RespondentIDs
		{
			get { return lstRespIDs; }
		}

		public bool IsRespondentAvailable(string strID)
		{
			return lstRespIDs.Contains(strID);
		}

		/// <summary>
		/// The requested ID and draw do not pick the record. The record at lOffset is read, then
		/// checked against them, so callers must ask for draws in file order. An unknown ID gives
		/// index -1, which never matches, so the call throws.
		/// </summary>
		public UtilityCase GetDraw(string strID, int draw)
		{
			int iRespIndex = lstRespIDs.IndexOf(strID);

			UtilityCase dataReturn = new UtilityCase
			{
				ID = strID,
				Weight = 1,
			};

			dataReturn.Utilities = new double[iNumUtilities];

			using (MemoryMappedViewAccessor access = mmf.CreateViewAccessor(lOffset, iRecordLength))
			{
				int iThisResp = access.ReadInt32(0);
				int iThisDraw = access.ReadInt32(sizeof(int));

				if (iThisResp != iRespIndex || iThisDraw != draw)
					throw new Exception("The read draw is not the one expected.");

				dataReturn.UtilityFit = access.ReadDouble(2 * sizeof(int));
				// Utilities start after the two ints and the fit double, at byte 16.
				access.ReadArray<double>(2 * sizeof(int) + sizeof(double), dataReturn.Utilities, 0, iNumUtilities);
			}

			lOffset += iRecordLength;

			return dataReturn;
		}

		public UtilityCase GetDraw(int idx, int draw)
		{
			// An index outside lstRespIDs throws from the list indexer.
			return GetDraw(lstRespIDs[idx], draw);
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// Disposes the map and then deletes the temp file. Any error from the deletion is
		/// swallowed.
		/// </summary>
		public void Dispose()
		{
			if (mmf != null)
				mmf.Dispose();

			try
			{
				if (File.Exists(strMMFFile))
				{
					File.Delete(strMMFFile);
				}
			}
			catch
			{
			}
		}

		#endregion
	}

	#endregion

	#region LegacyUtilityFileReader

	public class LegacyUtilityFileReader : IDisposable
	{
		public static readonly string FileFilter = "Part Worths File (*.hbu;*.utl)|*.hbu;*.utl";
		public static readonly string HbuFileFilter = "Part Worths File (*.hbu)|*.hbu";

		public static readonly string HbuFileExtension = ".hbu";
		public static readonly string UtlFileExtension = ".utl";

		TokenFileReader filData = null;
		bool bNoneOption;
		string strDataFile = string.Empty;

		private LegacyUtilityFileReader()
		{
		}

		public static LegacyUtilityFileReader Open(string strFile)
		{
			return new LegacyUtilityFileReader
			{
				strDataFile = strFile,
				filData = TokenFileReader.Open(strFile)
			};
		}

		/// <summary>
		/// Header order: attribute count, none flag, parameter count, two group counts (read and
		/// discarded), levels per attribute, an N×N effect matrix, then label lines. On the
		/// diagonal, 1 means part-worth, -1 linear and 0 excluded. A 1 above the diagonal adds an
		/// interaction; values below the diagonal are only range-checked.
		/// </summary>
		public void ReadHeader
		(
			ref int iNumAttributes,
			ref int[] aiNumLevels,
			ref AttributeCodingMethod[] aenumAttCodings,
			ref int[][] aaiInteractions,
			ref string[] astrLabels,
			ref bool bNoneOption
		)
		{
			iNumAttributes = filData.GetPositiveInteger("number of attributes");

			bNoneOption = filData.GetPositiveInteger("none option") > 0;
			this.bNoneOption = bNoneOption;

			int iNumParameters = filData.GetPositiveInteger("number of parameters");
			filData.GetPositiveInteger("minimum number of groups");
			filData.GetPositiveInteger("maximum number of groups");

			aiNumLevels = new int[iNumAttributes];
			int i;

			for (i = 0; i < iNumAttributes; i++)
			{
				aiNumLevels[i] = filData.GetPositiveInteger("number of levels");
			}

			aenumAttCodings = new AttributeCodingMethod[iNumAttributes];
			List<int[]> lstInteractions = new List<int[]>();

			int j;
			int iEffect;

			for (i = 0; i < iNumAttributes; i++)
			{
				for (j = 0; j < iNumAttributes; j++)
				{
					// Any value outside -1..1 throws, including int.MaxValue, which
					// ReadNextRespondent treats as end of file for the same call.
					iEffect = filData.GetInteger("effect", int.MaxValue);

					if (iEffect < -1 || iEffect > 1)
					{
						throw new Exception("The effect section of the header is invalid.");
					}

					if (i == j)
					{
						switch (iEffect)
						{
							case 1:
								aenumAttCodings[i] = AttributeCodingMethod.PartWorth;
								break;
							case -1:
								aenumAttCodings[i] = AttributeCodingMethod.Linear;
								break;
							case 0:
								aenumAttCodings[i] = AttributeCodingMethod.Excluded;
								break;
							default:
								throw new Exception("The effect section of the header is invalid.");
						}
					}
					else if (i < j && iEffect == 1)
					{
						lstInteractions.Add(new int[] { i, j });
					}
				}
			}

			aaiInteractions = lstInteractions.ToArray();

			// Recomputes the parameter count and compares it with the header. Example: levels 3,
			// 4, 2 coded part-worth, linear, part-worth, one interaction (0,2) and the none option
			// give 3+1+2 + 3*2 + 1 = 13.
			int iCount = 0;

			for (i = 0; i < iNumAttributes; i++)
			{
				switch (aenumAttCodings[i])
				{
					case AttributeCodingMethod.Excluded:
						break;
					case AttributeCodingMethod.PartWorth:
						iCount += aiNumLevels[i];
						break;
					case AttributeCodingMethod.Linear:
						iCount += 1;
						break;
				}
			}

			int iFirst;
			int iSecond;
			int iFirstCount;
			int iSecondCount;

			for (i = 0; i < aaiInteractions.RowCount(); i++)
			{
				iFirst = aaiInteractions[i][0];
				iFirstCount = 0;

				switch (aenumAttCodings[iFirst])
				{
					case AttributeCodingMethod.Excluded:
						break;
					case AttributeCodingMethod.PartWorth:
						iFirstCount = aiNumLevels[iFirst];
						break;
					case AttributeCodingMethod.Linear:
						iFirstCount = 1;
						break;
				}

				iSecond = aaiInteractions[i][1];
				iSecondCount = 0;

				switch (aenumAttCodings[iSecond])
				{
					case AttributeCodingMethod.Excluded:
						break;
					case AttributeCodingMethod.PartWorth:
						iSecondCount = aiNumLevels[iSecond];
						break;
					case AttributeCodingMethod.Linear:
						iSecondCount = 1;
						break;
				}

				iCount += iFirstCount * iSecondCount;
			}

			if (bNoneOption)
			{
				iCount += 1;
			}

			if (iCount != iNumParameters)
			{
				throw new Exception("The number of parameters specified on the first line does not match the attribute information.");
			}

			try
			{
				List<string> lstLabels = new List<string>();
				int iLevels = 0;

				for (i = 0; i < iNumAttributes; i++)
				{
					switch (aenumAttCodings[i])
					{
						case AttributeCodingMethod.Excluded:
							break;
						case AttributeCodingMethod.PartWorth:
							for (j = 0; j < aiNumLevels[i]; j++)
							{
								// Each level line splits into at most three fields: attribute
								// number, level number, and the rest of the line as the label. A
								// line with fewer fields throws, and the catch below replaces that
								// error.
								string strLine = filData.GetNextLine();
								string[] astrDetail = strLine.Split(new char[] { ' ', '\t' }, 3, StringSplitOptions.RemoveEmptyEntries);
								lstLabels.Add(astrDetail[2]);
								iLevels++;
							}
							break;
						case AttributeCodingMethod.Linear:
							string strLin = filData.GetNextLine();
							string[] astrLin = strLin.Split(new char[] { ' ', '\t' }, 3, StringSplitOptions.RemoveEmptyEntries);
							lstLabels.Add(astrLin[2]);
							iLevels++;
							break;
					}
				}

				// Lines for the remaining parameters, such as interactions and the none term, are
				// kept whole as labels.
				for (i = iLevels; i < iNumParameters; i++)
				{
					lstLabels.Add(filData.GetNextLine());
				}

				// Drops the last label, which is the none term's line, so labels number one less
				// than parameters when none is on.
				if (this.bNoneOption)
				{
					lstLabels.RemoveAt(lstLabels.Count - 1);
				}

				astrLabels = lstLabels.ToArray();
			}
			catch (Exception)
			{
				throw new Exception("An error occurred reading the level labels.  Please check the file.");
			}
		}

		/// <summary>
		/// Returns false when GetPositiveInteger gives -1 for the respondent number. A fit of -1
		/// means missing, 0..1000 scales to 0..1, and anything else throws. If the header enabled
		/// none, the none token must be -1. adMergedVariables is left untouched when the merged
		/// count is 0.
		/// </summary>
		public bool ReadNextRespondent
		(
			ref int iRespID,
			ref double dFit,
			ref int iNoneOption,
			ref double[] adMergedVariables,
			ref double[] adUtilities
		)
		{
			iRespID = filData.GetPositiveInteger("respondent number");

			if (iRespID == -1)
			{
				return false;
			}

			int iFit = filData.GetInteger("fit statistic", int.MaxValue);

			if (iFit == -1)
			{
				dFit = -1;
			}
			else if (iFit >= 0 && iFit <= 1000)
			{
				dFit = iFit / 1000d;
			}
			else
			{
				throw new Exception(string.Format("The fit statistic ({0}) on line {1}, position {2} is not valid.", iFit, filData.Line, filData.Token));
			}

			int iMergedCount = filData.GetPositiveInteger("number of merged variables");
			int iNumParams = filData.GetPositiveInteger("number of parameters");
			int iNone = filData.GetInteger("none option", int.MaxValue);

			// int.MaxValue is the value passed to GetInteger above, and the code treats it as end
			// of file here.
			if (iNone == int.MaxValue)
			{
				throw new Exception(string.Format("Unexpected end of file found on line {0}.", filData.Line));
			}

			if (bNoneOption && iNone != -1)
			{
				throw new Exception(string.Format("The none option ({0}) on line {1}, position {2} is not valid.", iNone, filData.Line, filData.Token));
			}

			iNoneOption = iNone;

			if (iMergedCount > 0)
			{
				List<double> lstMerged = new List<double>();

				for (int i = 0; i < iMergedCount; i++)
				{
					string strMerged = filData.GetNextToken();

					if (!strMerged.IsNumber())
						throw new Exception(string.Format("The merged variable {0} on line {1}, position {2} is not valid.", strMerged, filData.Line, filData.Token));

					lstMerged.Add(Convert.ToDouble(strMerged, System.Globalization.CultureInfo.InvariantCulture));
				}

				adMergedVariables = lstMerged.ToArray();

			}

			List<double> lstUtilities = new List<double>();

			for (int i = 0; i < iNumParams; i++)
			{
				string strUtil = filData.GetNextToken();

				if (!strUtil.IsNumber())
					throw new Exception(string.Format("The utility {0} on line {1}, position {2} is not valid.", strUtil, filData.Line, filData.Token));

				lstUtilities.Add(Convert.ToDouble(strUtil, System.Globalization.CultureInfo.InvariantCulture));
			}

			adUtilities = lstUtilities.ToArray();

			return true;
		}

		public void Close()
		{
			if (filData != null)
			{
				filData = null;
			}
		}

		public void Dispose()
		{
			Close();
		}
	}

	#endregion

	#region LegacyUtilityFileWriter

	/// <summary>
	/// Produces files in the same layout that LegacyUtilityFileReader parses.
	/// </summary>
	public class LegacyUtilityFileWriter : IDisposable
	{
		public static readonly string FileFilter = "Part Worths File (*.hbu;*.utl)|*.hbu;*.utl";
		public static readonly string HbuFileFilter = "Part Worths File (*.hbu)|*.hbu";

		public static readonly string HbuFileExtension = ".hbu";
		public static readonly string UtlFileExtension = ".utl";

		string strFile = string.Empty;
		StreamWriter filData = null;

		private LegacyUtilityFileWriter()
		{
		}

		public static LegacyUtilityFileWriter Create(string strFile)
		{
			return new LegacyUtilityFileWriter
			{
				strFile = strFile,
				filData = new StreamWriter(strFile),
			};
		}

		/// <summary>
		/// The header's parameter count is derived here. Only Ignored, PartWorth and Linear codings
		/// are accepted; any other coding throws. Ignored attributes get 0 on the diagonal and add
		/// no parameters.
		/// </summary>
		public void WriteHeader
		(
			int iNumAttributes,
			int[] aiNumLevels,
			AttributeCodingMethod[] aenumAttCodings,
			int[][] aaiInteractions,
			bool bNoneOption,
			string[] astrLabels
		)
		{
			int iCount = 0;

			for (int i = 0; i < iNumAttributes; i++)
			{
				switch (aenumAttCodings[i])
				{
					case AttributeCodingMethod.Ignored:
						break;
					case AttributeCodingMethod.PartWorth:
						iCount += aiNumLevels[i];
						break;
					case AttributeCodingMethod.Linear:
						iCount += 1;
						break;
					default:
						throw new Exception("This file only allows part-worth, linear or excluded codings.");
				}
			}

			// An interaction touching an Ignored attribute adds no parameters through continue,
			// but it is still marked in the effect matrix below.
			foreach (int[] aiInt in aaiInteractions)
			{
				int iFirst = 0;

				switch (aenumAttCodings[aiInt[0]])
				{
					case AttributeCodingMethod.PartWorth:
						iFirst = aiNumLevels[aiInt[0]];
						break;
					case AttributeCodingMethod.Linear:
						iFirst = 1;
						break;
					case AttributeCodingMethod.Ignored:
						continue;
				}

				int iSecond = 0;

				switch (aenumAttCodings[aiInt[1]])
				{
					case AttributeCodingMethod.PartWorth:
						iSecond = aiNumLevels[aiInt[1]];
						break;
					case AttributeCodingMethod.Linear:
						iSecond = 1;
						break;
					case AttributeCodingMethod.Ignored:
						continue;
				}

				iCount += iFirst * iSecond;
			}

			if (bNoneOption)
			{
				iCount += 1;
			}

			// The two group counts are always written as 1 1.
			filData.WriteLine("{0} {1} {2} 1 1", iNumAttributes, bNoneOption ? 1 : 0, iCount);
			filData.WriteLine(string.Join(" ", aiNumLevels.Select(x => x.ToString())));

			int[,] aiEffect = new int[iNumAttributes, iNumAttributes];

			for (int i = 0; i < iNumAttributes; i++)
			{
				switch (aenumAttCodings[i])
				{
					case AttributeCodingMethod.PartWorth:
						aiEffect[i, i] = 1;
						break;
					case AttributeCodingMethod.Linear:
						aiEffect[i, i] = -1;
						break;
				}
			}

			foreach (int[] aiInt in aaiInteractions)
			{
				// Interactions are set on both sides, so the matrix is symmetric.
				// LegacyUtilityFileReader reads interactions from the upper triangle.
				aiEffect[aiInt[0], aiInt[1]] = 1;
				aiEffect[aiInt[1], aiInt[0]] = 1;
			}

			for (int i = 0; i < iNumAttributes; i++)
			{
				for (int j = 0; j < iNumAttributes; j++)
				{
					filData.Write(" {0}", aiEffect[i, j]);
				}
				filData.WriteLine();
			}

			int iNum = 0;

			for (int i = 0; i < iNumAttributes; i++)
			{
				switch (aenumAttCodings[i])
				{
					case AttributeCodingMethod.Ignored:
						break;
					case AttributeCodingMethod.PartWorth:
						for (int j = 0; j < aiNumLevels[i]; j++)
						{
							// Attribute and level numbers are written 1-based, and labels are
							// consumed in attribute order.
							filData.WriteLine("{0} {1} {2}", i + 1, j + 1, astrLabels[iNum++]);
						}
						break;
					case AttributeCodingMethod.Linear:
						filData.WriteLine("{0} 1 {1}", i + 1, astrLabels[iNum++]);
						break;
					default:
						continue;
				}
			}

			// Remaining labels, such as interaction labels, are written up to the parameter count
			// or until labels run out.
			for (; iNum < iCount && iNum < astrLabels.Length; iNum++)
				filData.WriteLine(astrLabels[iNum]);

			// When none is on and the caller gave one label fewer than the parameters, a NONE line
			// is added. This is the line the reader drops.
			if (bNoneOption && astrLabels.Length == iCount - 1)
				filData.WriteLine("NONE");

		}

		/// <summary>
		/// Builds the arrays for the overload above from IAttributeInfo. Part-worth and Legacy
		/// attributes get one label per level; Linear, Quadratic and Cubic get the attribute label.
		/// Legacy, Quadratic and Cubic codings are passed through unchanged, and the other overload
		/// throws on them.
		/// </summary>
		public void WriteHeader
		(
			IAttributeInfo attinfo,
			bool bNoneOption
		)
		{
			int iAttributeCount = attinfo.AttributeCount;

			int[] aiNumLevels = new int[iAttributeCount];
			AttributeCodingMethod[] aenumAttCodings = new AttributeCodingMethod[iAttributeCount];

			List<int[]> lstInts = new List<int[]>();
			List<string> lstLabels = new List<string>();

			for (int i = 0; i < attinfo.AttributeCount; i++)
			{
				aiNumLevels[i] = attinfo.GetAttributeLevelCount(i);
				aenumAttCodings[i] = attinfo.GetAttributeCodingMethod(i);

				switch (attinfo.GetAttributeCodingMethod(i))
				{
					case AttributeCodingMethod.Ignored:
						continue;
					case AttributeCodingMethod.PartWorth:
					case AttributeCodingMethod.Legacy:
						for (int j = 0; j < attinfo.GetAttributeLevelCount(i); j++)
						{
							lstLabels.Add(attinfo.GetAttributeLevelLabel(i, j));
						}
						continue;
					case AttributeCodingMethod.Linear:
					case AttributeCodingMethod.Quadratic:
					case AttributeCodingMethod.Cubic:
						lstLabels.Add(attinfo.GetAttributeLabel(i));
						break;
					default:
						continue;
				}
			}

			for (int i = 0; i < attinfo.InteractionCount; i++)
			{
				int iAttA = 0;
				int iAttB = 0;

				attinfo.GetInteraction(i, ref iAttA, ref iAttB);

				lstInts.Add(new int[] { iAttA, iAttB });

				// Each side with more than one coded effects parameter contributes per-level
				// labels. For example, a 3-level attribute crossed with a 2-level one gives six "a
				// x b" labels, while two single-parameter sides give one label.
				if (attinfo.GetCodedParameterCount(iAttA, VariableCodingMethod.Effects, true) > 1 && attinfo.GetCodedParameterCount(iAttB, VariableCodingMethod.Effects, true) > 1)
				{
					for (int j = 0; j < attinfo.GetAttributeLevelCount(iAttA); j++)
					{
						for (int k = 0; k < attinfo.GetAttributeLevelCount(iAttB); k++)
						{
							lstLabels.Add(string.Format("{0} x {1}", attinfo.GetAttributeLevelLabel(iAttA, j), attinfo.GetAttributeLevelLabel(iAttB, k)));
						}
					}
				}
				else if (attinfo.GetCodedParameterCount(iAttA, VariableCodingMethod.Effects, true) > 1)
				{
					for (int j = 0; j < attinfo.GetAttributeLevelCount(iAttA); j++)
					{
						lstLabels.Add(string.Format("{0} x {1}", attinfo.GetAttributeLevelLabel(iAttA, j), attinfo.GetAttributeLabel(iAttB)));
					}
				}
				else if (attinfo.GetCodedParameterCount(iAttB, VariableCodingMethod.Effects, true) > 1)
				{
					for (int j = 0; j < attinfo.GetAttributeLevelCount(iAttB); j++)
					{
						lstLabels.Add(string.Format("{0} x {1}", attinfo.GetAttributeLabel(iAttA), attinfo.GetAttributeLevelLabel(iAttB, j)));
					}
				}
				else
				{
					lstLabels.Add(string.Format("{0} x {1}", attinfo.GetAttributeLabel(iAttA), attinfo.GetAttributeLabel(iAttB)));
				}
			}

			WriteHeader
			(
				iAttributeCount,
				aiNumLevels,
				aenumAttCodings,
				lstInts.ToArray(),
				bNoneOption,
				lstLabels.ToArray()
			);
		}

		/// <summary>
		/// Writes one respondent line: ID, fit in thousandths (0.85 gives 850; any negative fit
		/// gives -1), a merged count of 0, the utility count, and -1 or 0 for none. Utilities
		/// follow with five decimals in invariant culture.
		/// </summary>
		public void WriteRespondent
		(
			int iRespID,
			double dFit,
			bool bNone,
			double[] adUtilities
		)
		{
			int iFit = -1;

			if (dFit >= 0)
			{
				iFit = Convert.ToInt32(dFit * 1000);
			}

			filData.Write(
				"{0} {1} 0 {2} {3}",
				iRespID,
				iFit,
				adUtilities.Length,
				bNone ? -1 : 0
			);

			foreach (double dUtil in adUtilities)
			{
				filData.Write(" {0}", dUtil.ToString("F5", System.Globalization.CultureInfo.InvariantCulture));
			}

			filData.WriteLine();
		}

		/// <summary>
		/// Flushes and closes the stream. After this, writes fail because filData is null.
		/// </summary>
		public void Close()
		{
			if (filData != null)
			{
				filData.Close();
				filData = null;
			}
		}

		public void Dispose()
		{
			Close();
		}
	}

	#endregion
}
