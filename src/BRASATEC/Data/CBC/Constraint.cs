using System.Collections.Generic;
using System.Xml.Serialization;
using BRASATEC.Application;
using BRASATEC.Data.IO;

namespace BRASATEC.Data.CBC
{
    /// <summary>
    /// The types of constraints to be used in estimation; the engine receives these numbers.
    /// </summary>
    public enum ConstraintType
    {
        /// <summary>
        /// The constraint is between two levels within an attribute.
        /// </summary>
        Level = 0,
        /// <summary>
        /// The utility of one linear attribute has a sign.
        /// </summary>
        OneLinearZero = 1,
        /// <summary>
        /// The utilities of two linear attributes are ordered.
        /// </summary>
        TwoLinears = 2
    }

    /// <summary>
    /// How the constraint compares; LessThan and GreaterThan of v4.0 projects and .con files map
    /// by position.
    /// </summary>
    public enum ConstraintComparator
    {
        LessEqual = 0,
        GreaterEqual = 1
    }

    /// <summary>
    /// The constraints of a project. Attributes and levels come back 0-based; the list stores
    /// them 1-based, as .con files and v4.0 projects do.
    /// </summary>
    public interface IConstraintInfo
    {
        int ConstraintCount { get; }

        ConstraintType GetConstraintType(int iIdx);

        void GetLevelConstraint(int iIdx, ref int iAttribute, ref int iLevel1, ref int iLevel2);

        void GetLinearZeroConstraint(int iIdx, ref int iAttribute, ref ConstraintComparator comparator);

        void GetTwoLinearsConstraint(int iIdx, ref int iAttribute1, ref ConstraintComparator comparator, ref int iAttribute2);
    }

    /// <summary>
    /// Maintains a list of constraints
    /// </summary>
    public class ConstraintList : DirtyEventSource, IConstraintInfo, ISupportErrorQueries
    {
        /// <summary>
        /// The constraints, attributes and levels 1-based.
        /// </summary>
        public List<Constraint> Constraints { get; } = new List<Constraint>();

        /// <summary>
        /// Flags as to whether these constraints are enabled or not
        /// </summary>
        public bool Enabled { get; set; }

        [XmlIgnore]
        public int ConstraintCount
        {
            get { return Constraints.Count; }
        }

        public void AddConstraint(Constraint item)
        {
            Constraints.Add(item);
            SetDirty();
        }

        public ConstraintType GetConstraintType(int iIdx)
        {
            return Constraints[iIdx].Type;
        }

        public void GetLevelConstraint(int iIdx, ref int iAttribute, ref int iLevel1, ref int iLevel2)
        {
            LevelConstraint con = (LevelConstraint)Constraints[iIdx];
            iAttribute = con.Attribute - 1;
            iLevel1 = con.Level1 - 1;
            iLevel2 = con.Level2 - 1;
        }

        public void GetLinearZeroConstraint(int iIdx, ref int iAttribute, ref ConstraintComparator comparator)
        {
            LinearZeroConstraint con = (LinearZeroConstraint)Constraints[iIdx];
            iAttribute = con.Attribute - 1;
            comparator = con.Comparator;
        }

        public void GetTwoLinearsConstraint(int iIdx, ref int iAttribute1, ref ConstraintComparator comparator, ref int iAttribute2)
        {
            TwoLinearsConstraint con = (TwoLinearsConstraint)Constraints[iIdx];
            iAttribute1 = con.Attribute1 - 1;
            comparator = con.Comparator;
            iAttribute2 = con.Attribute2 - 1;
        }

        /// <summary>
        /// The project checks each constraint against the attribute table; nothing is left to
        /// check here.
        /// </summary>
        public IEnumerable<ErrorQueryInfo> QueryErrors(object obj = null)
        {
            return new ErrorQueryList();
        }
    }

    /// <summary>
    /// Base type for all three constraint classes
    /// </summary>
    [XmlInclude(typeof(LevelConstraint))]
    [XmlInclude(typeof(LinearZeroConstraint))]
    [XmlInclude(typeof(TwoLinearsConstraint))]
    public abstract class Constraint
    {
        /// <summary>
        /// Gets or sets the constraint comparator
        /// </summary>
        public ConstraintComparator Comparator { get; set; }

        /// <summary>
        /// Gets the constraint type. It is not serialized: each derived constructor, including the
        /// parameterless one the serializer calls, sets it.
        /// </summary>
        [XmlIgnore]
        public ConstraintType Type { get; protected set; }

        /// <summary>
        /// Import a constraint
        /// </summary>
        /// <param name="iField1">Input field 1</param>
        /// <param name="iField2">Input field 2</param>
        /// <param name="iField3">Input field 3</param>
        /// <returns>The new Constraint object</returns>
        public static Constraint Import(int iField1, int iField2, int iField3)
        {
            // Constraint Type is dependent upon the combination of integers
            if (iField3 == 0)
            {
                // A zero third field selects a linear constraint on iField1. The comparator
                // is GreaterEqual when iField2 is positive and LessEqual otherwise. Import never
                // produces a TwoLinearsConstraint.
                return new LinearZeroConstraint(iField1, (iField2 > 0) ? ConstraintComparator.GreaterEqual : ConstraintComparator.LessEqual);
            }
            else
            {
                // A nonzero third field means attribute iField1 with levels iField2 and iField3.
                return new LevelConstraint(iField1, iField2, iField3);
            }
        }
    }

    /// <summary>
    /// Represents a utility order constraint between levels
    /// </summary>
    public class LevelConstraint : Constraint
    {
        public int Attribute { get; set; }
        public int Level1 { get; set; }
        public int Level2 { get; set; }

        /// <summary>
        /// Default ctor
        /// </summary>
        public LevelConstraint()
        {
            Type = ConstraintType.Level;
            // Both constructors start as GreaterEqual; the Comparator setter can still change it
            // afterwards.
            Comparator = ConstraintComparator.GreaterEqual;
        }

        /// <summary>
        /// Main ctor
        /// </summary>
        public LevelConstraint(int iAtt, int iLev1, int iLev2) : this()
        {
            Attribute = iAtt;
            Level1 = iLev1;
            Level2 = iLev2;
        }
    }

    /// <summary>
    /// Represents a utility order constraint on one attribute
    /// </summary>
    public class LinearZeroConstraint : Constraint
    {
        public int Attribute { get; set; }

        /// <summary>
        /// Default ctor
        /// </summary>
        public LinearZeroConstraint()
        {
            Type = ConstraintType.OneLinearZero;
        }

        /// <summary>
        /// Main ctor
        /// </summary>
        public LinearZeroConstraint(int iAtt, ConstraintComparator enumComparator) : this()
        {
            Comparator = enumComparator;
            Attribute = iAtt;
        }
    }

    /// <summary>
    /// Represents a utility order constraint on an attribute and an attribute
    /// </summary>
    public class TwoLinearsConstraint : Constraint
    {
        public int Attribute1 { get; set; }
        public int Attribute2 { get; set; }

        /// <summary>
        /// Default ctor
        /// </summary>
        public TwoLinearsConstraint()
        {
            Type = ConstraintType.TwoLinears;
        }

        /// <summary>
        /// Main ctor
        /// </summary>
        public TwoLinearsConstraint(int iAtt1, ConstraintComparator enumComparator, int iAtt2) : this()
        {
            Comparator = enumComparator;
            Attribute1 = iAtt1;
            Attribute2 = iAtt2;
        }
    }

    #region LegacyConstraintFileReader
    /// <summary>
    /// CON legacy file: integer triples, all 1-based. A third field of 0 makes a linear-zero
    /// constraint on attribute f1 (f2 > 0 greater, else less); otherwise a level constraint on
    /// attribute f1 between levels f2 and f3 (see Constraint.Import).
    /// </summary>
    public class LegacyConstraintFileReader
    {
        public Constraint[] Constraints { get; private set; }

        /// <summary>
        /// Reads the file; a token count that is not a multiple of three throws on the last
        /// partial read.
        /// </summary>
        public static LegacyConstraintFileReader Read(string strFile)
        {
            List<Constraint> lstConstraints = new List<Constraint>();
            using (TokenFileReader filData = TokenFileReader.Open(strFile))
            {
                while (filData.PeekToken())
                {
                    lstConstraints.Add(Constraint.Import(filData.ReadInt32(), filData.ReadInt32(), filData.ReadInt32()));
                }
            }

            return new LegacyConstraintFileReader { Constraints = lstConstraints.ToArray() };
        }
    }
    #endregion
}
