// Stand-in for the outside COM library CoLClassEngineLib: the reader of the build file that the
// program's CBCBuildFileWriter writes for the estimation engine.
using System;
using System.Collections.Generic;
using System.IO;

namespace CoLClassEngineLib
{
    /// <summary>
    /// A run of parameters that belong together: a main effect, an interaction or the none.
    /// </summary>
    internal sealed class ParamBlock
    {
        /// <summary>0 = categorical main effect, 1 = free, 2 = categorical×categorical interaction, 3 = other interaction.</summary>
        public int iFirst, iCount, iKind, iAttribute, iAttribute2;

        /// <summary>Levels of the first attribute of a categorical×categorical block (0 = not known).</summary>
        public int iRows;

        /// <summary>
        /// Parameters lost to the zero-sum restriction of this block.
        /// </summary>
        public int ZeroSumLosses
        {
            get
            {
                if (iKind == 0)
                {
                    return 1;
                }
                if (iKind == 2)
                {
                    return DoubleCentred ? iRows + iCount / iRows - 1 : 1;
                }
                return 0;
            }
        }

        /// <summary>
        /// True when a categorical×categorical block can be centred by rows and columns.
        /// </summary>
        public bool DoubleCentred
        {
            get { return iKind == 2 && iRows > 0 && iCount % iRows == 0; }
        }
    }

    /// <summary>
    /// One choice task: the responses and the coded rows of its alternatives.
    /// </summary>
    internal sealed class ChoiceTask
    {
        public double[] adResponses;
        public double[][] aadRows;

        /// <summary>Per alternative, the indices of its non-zero codes; and their union over the task.</summary>
        public int[][] aaiNonZero;
        public int[] aiUnion;
        public double dResponseSum;
    }

    /// <summary>
    /// One respondent of the build file.
    /// </summary>
    internal sealed class BuildRespondent
    {
        public string strId;
        public double dWeight;
        public ChoiceTask[] aoTasks;
    }

    /// <summary>
    /// A constraint: type 0 = Level (iA att, iB from, iC to), 1 = OneLinearZero (iA att, iB
    /// comparator), 2 = TwoLinears (iA att1, iB comparator, iC att2); comparator 1 = greater-or-equal.
    /// </summary>
    internal sealed class EngineConstraint
    {
        public int iType, iA, iB, iC;
    }

    /// <summary>
    /// The build file: engine settings, parameter labels and blocks, respondents and their tasks.
    /// All values little-endian with BinaryReader conventions:
    /// int magic 0x4C434246; int L + L bytes of settings; int nParams + labels; int nBlocks +
    /// (first, count, kind, attribute, attribute2) each; int nRespondents + per respondent
    /// string id, double weight, int nTasks, per task int nAlts, per alternative double response
    /// then nParams doubles. Tasks whose responses sum to zero are dropped on reading.
    /// </summary>
    internal sealed class BuildFile
    {
        public const int MAGIC = 0x4C434246;

        public string strTitle, strProjectPath;
        public int iMinGroups, iMaxGroups, iReplications, iMaxIterations, iRandomSeed;
        public double dConvergence, dTaskWeight;
        public bool bEstimateNone, bScaleConstraints, bStandardErrors, bTabulate, bRescaled;
        public List<EngineConstraint> aoConstraints = new List<EngineConstraint>();
        public string[] astrLabels;
        public ParamBlock[] aoBlocks;
        public BuildRespondent[] aoRespondents;

        /// <summary>
        /// Number of parameters per group.
        /// </summary>
        public int ParamCount
        {
            get { return astrLabels.Length; }
        }

        /// <summary>
        /// Reads a build file; throws InvalidDataException when it is not one.
        /// </summary>
        public static BuildFile Read(string strFile)
        {
            BuildFile oFile = new BuildFile();
            using (BinaryReader oReader = new BinaryReader(File.OpenRead(strFile)))
            {
                if (oReader.ReadInt32() != MAGIC)
                {
                    throw new InvalidDataException("The file is not a latent class build file: " + strFile);
                }
                oFile.ReadSettings(oReader.ReadBytes(oReader.ReadInt32()));

                int iParams = oReader.ReadInt32();
                oFile.astrLabels = new string[iParams];
                for (int i = 0; i < iParams; i++)
                {
                    oFile.astrLabels[i] = oReader.ReadString();
                }

                oFile.aoBlocks = new ParamBlock[oReader.ReadInt32()];
                for (int i = 0; i < oFile.aoBlocks.Length; i++)
                {
                    ParamBlock oBlock = new ParamBlock();
                    oBlock.iFirst = oReader.ReadInt32();
                    oBlock.iCount = oReader.ReadInt32();
                    oBlock.iKind = oReader.ReadInt32();
                    oBlock.iAttribute = oReader.ReadInt32();
                    oBlock.iAttribute2 = oReader.ReadInt32();
                    if (oBlock.iFirst < 0 || oBlock.iCount < 0 || oBlock.iFirst + oBlock.iCount > iParams)
                    {
                        throw new InvalidDataException("A parameter block of the build file lies outside the parameters.");
                    }
                    oFile.aoBlocks[i] = oBlock;
                }
                foreach (ParamBlock oBlock in oFile.aoBlocks)
                {
                    ParamBlock oMain = oBlock.iKind == 2 ? oFile.FindMainBlock(oBlock.iAttribute) : null;
                    oBlock.iRows = oMain != null && oMain.iKind == 0 ? oMain.iCount : 0;
                }

                oFile.aoRespondents = new BuildRespondent[oReader.ReadInt32()];
                for (int r = 0; r < oFile.aoRespondents.Length; r++)
                {
                    oFile.aoRespondents[r] = ReadRespondent(oReader, iParams);
                }
            }
            return oFile;
        }

        /// <summary>
        /// The main-effect block of an attribute, or null.
        /// </summary>
        public ParamBlock FindMainBlock(int iAttribute)
        {
            foreach (ParamBlock oBlock in aoBlocks)
            {
                if (oBlock.iAttribute == iAttribute && oBlock.iAttribute2 == -1)
                {
                    return oBlock;
                }
            }
            return null;
        }

        private static BuildRespondent ReadRespondent(BinaryReader oReader, int iParams)
        {
            BuildRespondent oResp = new BuildRespondent();
            oResp.strId = oReader.ReadString();
            oResp.dWeight = oReader.ReadDouble();
            List<ChoiceTask> aoTasks = new List<ChoiceTask>();
            int iTasks = oReader.ReadInt32();
            for (int t = 0; t < iTasks; t++)
            {
                int iAlts = oReader.ReadInt32();
                ChoiceTask oTask = new ChoiceTask();
                SortedSet<int> oUnion = new SortedSet<int>();
                oTask.adResponses = new double[iAlts];
                oTask.aadRows = new double[iAlts][];
                oTask.aaiNonZero = new int[iAlts][];
                for (int j = 0; j < iAlts; j++)
                {
                    oTask.adResponses[j] = oReader.ReadDouble();
                    oTask.dResponseSum += oTask.adResponses[j];
                    double[] adRow = new double[iParams];
                    List<int> aiNonZero = new List<int>();
                    for (int a = 0; a < iParams; a++)
                    {
                        adRow[a] = oReader.ReadDouble();
                        if (adRow[a] != 0.0)
                        {
                            aiNonZero.Add(a);
                        }
                    }
                    oTask.aadRows[j] = adRow;
                    oTask.aaiNonZero[j] = aiNonZero.ToArray();
                    oUnion.UnionWith(aiNonZero);
                }
                oTask.aiUnion = new int[oUnion.Count];
                oUnion.CopyTo(oTask.aiUnion);
                if (oTask.dResponseSum > 0.0)
                {
                    aoTasks.Add(oTask);
                }
            }
            oResp.aoTasks = aoTasks.ToArray();
            return oResp;
        }

        private void ReadSettings(byte[] abSettings)
        {
            using (BinaryReader oReader = new BinaryReader(new MemoryStream(abSettings)))
            {
                if (oReader.ReadUInt32() != 0xE2E2E2E2 || oReader.ReadInt32() != 0x00040700)
                {
                    throw new InvalidDataException("The engine settings of the build file are of an unknown version.");
                }
                strTitle = oReader.ReadString();
                strProjectPath = oReader.ReadString();
                iMinGroups = Math.Max(1, oReader.ReadInt32());
                iMaxGroups = Math.Max(iMinGroups, oReader.ReadInt32());
                iReplications = Math.Max(1, oReader.ReadInt32());
                iMaxIterations = Math.Max(1, oReader.ReadInt32());
                dConvergence = oReader.ReadDouble();
                bEstimateNone = oReader.ReadBoolean();
                dTaskWeight = oReader.ReadDouble();
                int iConstraints = oReader.ReadInt16();
                for (int i = 0; i < iConstraints; i++)
                {
                    EngineConstraint oCon = new EngineConstraint();
                    oCon.iType = oReader.ReadInt16();
                    if (oCon.iType < 0 || oCon.iType > 2)
                    {
                        throw new InvalidDataException("The build file holds a constraint of unknown type " + oCon.iType + ".");
                    }
                    oCon.iA = oReader.ReadInt16();
                    oCon.iB = oReader.ReadInt16();
                    oCon.iC = oCon.iType == 1 ? 0 : oReader.ReadInt16();
                    aoConstraints.Add(oCon);
                }
                bScaleConstraints = oReader.ReadBoolean();
                bStandardErrors = oReader.ReadBoolean();
                bTabulate = oReader.ReadBoolean();
                bRescaled = oReader.ReadBoolean();
                iRandomSeed = oReader.ReadInt32();
            }
        }
    }
}
