/*
 * Holds the settings of a latent class run as public fields and nested types that XmlSerializer
 * can save and load, and adapts an engine-side report grid interface onto IReportGrid. The
 * parameter class is plain data with defaults, and its constraints are serialized polymorphically
 * through XmlInclude. ReportGridAdapter forwards each ILClassGrid call to the wrapped IReportGrid.
 * On the way, it turns the engine's alignment and font enums into System.Drawing values and casts
 * the cell style across.
 */
using System;
using System.Xml.Serialization;
using System.Windows.Forms;

using BRASATEC.Data;
using CoLClassEngineLib;
using BRASATEC.Data.CBC;

namespace BRASATEC.Analysis.CBC.LatentClass
{
    public class LClassProjectParams_v4_0_0
    {
        public string DataFile = String.Empty;
        public bool UseRespondentWeights;
        public bool ReportStandardErrors;

        public AttributeTableClass AttributeTable = new AttributeTableClass();
        public ChoiceTaskListClass TaskList = new ChoiceTaskListClass();

        /// <summary>
        /// XmlSerializer builds objects through their parameterless constructors, so these
        /// initializers run on load as well. Any element missing from a saved file therefore keeps
        /// these defaults; for example, a file without MaxIterations still loads with 100.
        /// </summary>
        public int MinGroups = 2;
        public int MaxGroups = 5;
        public int NumReplications = 1;
        public int MaxIterations = 100;
        public double ConvergenceLimit = .01;
        public bool TabulateSolutions;
        public bool EstimateNoneIfPresent = true;

        public double TaskWeight = 5;

        public ConstraintListClass ConstraintList = new ConstraintListClass();
        public RespondentFilterListClass RespondentFilterList = new RespondentFilterListClass();

        public int WeightingVariable = -1;
        public bool DisplayRescaledUtils = true;

        public string Notes = String.Empty;
        public int RandomSeed;

        public class AttributeLevel
        {
            public string Label { get; set; }
            public double Value { get; set; }
        }
        public class Attribute
        {
            public AttributeLevel[] Levels { get; set; }
            public string Label { get; set; }
            public AttributeCodingMethod CodingMethod { get; set; }
            public AttributeRankOrder RankOrder { get; set; }
        }
        public class AttributeInteraction
        {
            public int Attribute1 { get; set; }
            public int Attribute2 { get; set; }
        }
        public class AttributeTableClass
        {
            public Attribute[] Attributes { get; set; }
            public AttributeInteraction[] Interactions { get; set; }
        }

        public class ChoiceTaskListClass
        {
            public class ChoiceTaskListItem
            {
                public string TaskLabel;
                public ChoiceTaskType TaskType;
                public bool IncludeTask;
            }

            public ChoiceTaskListItem[] Tasks { get; set; }

        }

        /// <summary>
        /// The Constraints array is typed as the abstract base. Each concrete subclass must be
        /// listed here so the serializer can write and recognise it through xsi:type. Serializing
        /// an instance of an unlisted subclass throws.
        /// </summary>
        [XmlInclude(typeof(LevelConstraint))]
        [XmlInclude(typeof(LinearZeroConstraint))]
        [XmlInclude(typeof(TwoLinearsConstraint))]
        public abstract class Constraint
        {
            /// <summary>
            /// Only the subclass constructors set this field, and CType exposes it read-only.
            /// XmlIgnore keeps it out of the XML. The value still comes back on load because
            /// deserialization runs the subclass constructor.
            /// </summary>
            protected ConstraintType enumType;

            [XmlIgnore]
            public ConstraintType CType
            {
                get { return enumType; }
            }
            public ConstraintComparator Comparator { get; set; }
        }
        public class LevelConstraint : Constraint
        {
            /// <summary>
            /// Only LevelConstraint picks GreaterThan here. The other two subclasses keep the
            /// enum's zero value, LessThan, unless the XML or the caller sets Comparator.
            /// </summary>
            public LevelConstraint()
            {
                enumType = ConstraintType.Level;
                Comparator = ConstraintComparator.GreaterThan;
            }
            public int Attribute { get; set; }
            public int Level1 { get; set; }
            public int Level2 { get; set; }
        }
        public class LinearZeroConstraint : Constraint
        {
            public LinearZeroConstraint()
            {
                enumType = ConstraintType.LinearZero;
            }
            public int Attribute { get; set; }
        }
        public class TwoLinearsConstraint : Constraint
        {
            public TwoLinearsConstraint()
            {
                enumType = ConstraintType.TwoLinears;
            }
            public int Attribute1 { get; set; }
            public int Attribute2 { get; set; }
        }

        public class ConstraintListClass
        {
            public Constraint[] Constraints { get; set; }
            public bool Enabled { get; set; }
        }

        public class RespondentFilter
        {
            public int Variable { get; set; }
            public RespondentFilterComparator Comparator { get; set; }
            public double CompareValue { get; set; }
        }
        public class RespondentFilterListClass
        {
            public RespondentFilter[] Filters { get; set; }
            public bool Enabled { get; set; }
        }


        /// <summary>
        /// XmlSerializer writes these enums by member name, so renaming or removing a member stops
        /// older saved files from loading.
        /// </summary>
        public enum AttributeCodingMethod { PartWorth, Linear, UserSpecified, Excluded }
        public enum AttributeRankOrder { None, BestToWorst, WorstToBest }

        public enum ConstraintType { Level, LinearZero, TwoLinears }
        public enum ConstraintComparator { LessThan, GreaterThan }


        public enum RespondentFilterComparator { Equal, NotEqual, GreaterThan, LessThan, GreaterThanOrEqual, LessThanOrEqual }
    }


    /// <summary>
    /// Implements the engine's ILClassGrid by passing each call straight to the wrapped
    /// IReportGrid. No null check is made on the grid, so a null one fails on the first call.
    /// </summary>
    internal class ReportGridAdapter : ILClassGrid
    {
        private IReportGrid reportgrid;

        public ReportGridAdapter(IReportGrid reportgrid)
        {
            this.reportgrid = reportgrid;
        }

        #region ILClassGrid Members

        public void BeginWriting()
        {
            // The wrapped grid is always started with the fixed arguments false and an empty
            // string.
            reportgrid.BeginWriting(false, "");
        }

        public void AddTab(string bstrTitle)
        {
            reportgrid.AddTab(bstrTitle);
        }

        public void WriteString(string bstr, ENUM_STRING_ALIGNMENT alignment,
            ENUM_FONT_STYLE fstyle, ENUM_CELL_STYLE cstyle)
        {
            // The three typed writers box their value to object and share the private Write
            // helper, so the enum conversion lives in one place.
            this.Write(bstr, alignment, fstyle, cstyle);
        }

        public void WriteInt32(int l, ENUM_STRING_ALIGNMENT alignment,
            ENUM_FONT_STYLE fstyle, ENUM_CELL_STYLE cstyle)
        {
            this.Write(l, alignment, fstyle, cstyle);
        }

        public void WriteDouble(double d, ENUM_STRING_ALIGNMENT alignment,
            ENUM_FONT_STYLE fstyle, ENUM_CELL_STYLE cstyle)
        {
            this.Write(d, alignment, fstyle, cstyle);
        }

        public void Write()
        {
            reportgrid.Write();
        }

        public void LineFeed(int lNumRows)
        {
            reportgrid.LineFeed(lNumRows);
        }

        public void FinishedWriting()
        {
            reportgrid.FinishedWriting();
        }
        #endregion

        #region helper methods

        /// <summary>
        /// Converts the engine's style arguments into System.Drawing types before writing. An
        /// alignment outside the three listed cases stays Near, and a font value outside the listed
        /// cases stays Regular.
        /// </summary>
        private void Write(object obj, ENUM_STRING_ALIGNMENT alignment, ENUM_FONT_STYLE fstyle, ENUM_CELL_STYLE cstyle)
        {
            System.Drawing.StringAlignment sAlign = System.Drawing.StringAlignment.Near;
            switch (alignment)
            {
                case ENUM_STRING_ALIGNMENT.ENUM_STRING_ALIGN_LEFT:
                    sAlign = System.Drawing.StringAlignment.Near;
                    break;
                case ENUM_STRING_ALIGNMENT.ENUM_STRING_ALIGN_CENTER:
                    sAlign = System.Drawing.StringAlignment.Center;
                    break;
                case ENUM_STRING_ALIGNMENT.ENUM_STRING_ALIGN_RIGHT:
                    sAlign = System.Drawing.StringAlignment.Far;
                    break;
            }

            System.Drawing.FontStyle sStyle = System.Drawing.FontStyle.Regular;
            switch (fstyle)
            {
                case ENUM_FONT_STYLE.ENUM_FONT_NORMAL:
                    sStyle = System.Drawing.FontStyle.Regular;
                    break;
                case ENUM_FONT_STYLE.ENUM_FONT_BOLD:
                    sStyle = System.Drawing.FontStyle.Bold;
                    break;
                case ENUM_FONT_STYLE.ENUM_FONT_ITALIC:
                    sStyle = System.Drawing.FontStyle.Italic;
                    break;
                // This label is the bitwise OR of the two flags, so it matches only that exact
                // combined value. For example, bold plus italic from the engine becomes Bold |
                // Italic here.
                case ENUM_FONT_STYLE.ENUM_FONT_BOLD | ENUM_FONT_STYLE.ENUM_FONT_ITALIC:
                    sStyle = System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic;
                    break;
            }

            // The cell style is cast by its numeric value instead of through a mapping.
            // ENUM_CELL_STYLE and ReportGridCellStyles must therefore give matching numbers to
            // matching styles.
            reportgrid.Write(obj, sAlign, sStyle, (ReportGridCellStyles)cstyle);
        }
        #endregion
    }
}
