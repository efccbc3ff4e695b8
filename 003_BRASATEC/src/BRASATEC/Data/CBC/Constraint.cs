using System.Collections;
using System.Xml.Serialization;

namespace LClassWin.LClassProject
{
	/// <summary>
	/// Maintains a list of constraints
	/// </summary>
	public class ConstraintList
	{
		private ArrayList aoConstraints = new ArrayList();
		private bool bEnabled;

		/// <summary>
		/// The array of constraints
		/// </summary>
		public Constraint[] Constraints
		{
			get
			{
				if(aoConstraints.Count == 0)
					return new Constraint[0];

				Constraint[] aConstraints = new Constraint[aoConstraints.Count];
				aoConstraints.CopyTo(aConstraints);
				return aConstraints;
			}
			set
			{
				// The setter appends to the existing constraints rather than replacing them, as
				// XmlSerializer needs when deserializing.
				foreach(Constraint constraint in value)
				{
					this.Add(constraint);
				}
			}
		}

		/// <summary>
		/// Flags as to whether these constraints are enabled or not
		/// </summary>
		public bool Enabled
		{
			get
			{
				return bEnabled;
			}
			set
			{
				bEnabled = value;
			}
		}

		/// <summary>
		/// A particular constraint by index
		/// </summary>
		[XmlIgnore]
		public Constraint this[int iIdx]
		{
			get
			{
				return (Constraint)aoConstraints[iIdx];
			}
			set
			{
				aoConstraints[iIdx] = value;
			}
		}

		/// <summary>
		/// The number of constraints
		/// </summary>
		[XmlIgnore]
		public int ConstraintCount
		{
			get
			{
				return aoConstraints.Count;
			}
		}

		/// <summary>
		/// Adds a contraint to the list
		/// </summary>
		/// <param name="item">The constraint to add</param>
		/// <returns>The index at which the constraint was added</returns>
		public int Add(Constraint item)
		{
			return aoConstraints.Add(item);
		}

		/// <summary>
		/// Removes a constraint from the list
		/// </summary>
		/// <param name="iIdx">The index of the constraint to remove</param>
		public void Remove(int iIdx)
		{
			aoConstraints.RemoveAt(iIdx);
		}
	}

	/// <summary>
	/// Base type for all three constraint classes
	/// </summary>
	[System.Xml.Serialization.XmlInclude (typeof(LevelConstraint))]
	[System.Xml.Serialization.XmlInclude (typeof(LinearZeroConstraint))]
	[System.Xml.Serialization.XmlInclude (typeof(TwoLinearsConstraint))]
	public abstract class Constraint
	{
		/// <summary>
		/// The type of constraint
		/// </summary>
		protected ConstraintType enumType;

		/// <summary>
		/// The relationship of the constraint
		/// </summary>
		ConstraintComparator enumComparator;

		/// <summary>
		/// Gets or sets the constraint comparator
		/// </summary>
		public ConstraintComparator Comparator
		{
			get
			{
				return enumComparator;
			}
			set
			{
				enumComparator = value;
			}
		}

		/// <summary>
		/// Gets the constraint type
		/// </summary>
		[XmlIgnore]
		public ConstraintType Type
		{
			// Type is not serialized. Each derived constructor, including the parameterless one
			// the serializer calls, sets it again.
			get
			{
				return enumType;
			}
		}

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
			if(iField3 == 0)
			{
				// A zero third field selects a linear constraint on iField1. The comparator
				// becomes enum value 1 when iField2 is positive and 0 otherwise. Import never
				// produces a TwoLinearsConstraint.
				return new LinearZeroConstraint(iField1, (ConstraintComparator)((iField2 > 0) ? 1:0));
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
		int iAtt;
		int iLev1;
		int iLev2;

		/// <summary>
		/// Gets or sets the attribute of the constraint
		/// </summary>
		public int Attribute
		{
			get
			{
				return iAtt;
			}
			set
			{
				iAtt = value;
			}
		}

		/// <summary>
		/// Gets or sets the first level
		/// </summary>
		public int Level1
		{
			get
			{
				return iLev1;
			}
			set
			{
				iLev1 = value;
			}
		}

		/// <summary>
		/// Gets or sets the second level
		/// </summary>
		public int Level2
		{
			get
			{
				return iLev2;
			}
			set
			{
				iLev2 = value;
			}
		}

		/// <summary>
		/// Default ctor
		/// </summary>
		public LevelConstraint()
		{
			enumType = ConstraintType.Level;
			// Both constructors start as GreaterThan; the Comparator setter can still change it
			// afterwards.
			this.Comparator = ConstraintComparator.GreaterThan;
		}

		/// <summary>
		/// Main ctor
		/// </summary>
		public LevelConstraint(int iAtt, int iLev1, int iLev2)
		{
			enumType = ConstraintType.Level;
			this.Comparator = ConstraintComparator.GreaterThan;

			this.iAtt = iAtt;
			this.iLev1 = iLev1;
			this.iLev2 = iLev2;
		}
	}

	/// <summary>
	/// Represents a utility order constraint on one attribute
	/// </summary>
	public class LinearZeroConstraint : Constraint
	{
		int iAtt;

		/// <summary>
		/// Gets or sets the constraint attribute
		/// </summary>
		public int Attribute
		{
			get
			{
				return iAtt;
			}
			set
			{
				iAtt = value;
			}
		}

		/// <summary>
		/// Default ctor
		/// </summary>
		public LinearZeroConstraint()
		{
			// The comparator keeps its default enum value until it is set, for example by
			// deserialization.
			enumType = ConstraintType.LinearZero;
		}

		/// <summary>
		/// Main ctor
		/// </summary>
		public LinearZeroConstraint(int iAtt, ConstraintComparator enumComparator)
		{
			enumType = ConstraintType.LinearZero;
			this.Comparator = enumComparator;
			this.iAtt = iAtt;
		}
	}

	/// <summary>
	/// Represents a utility order constraint on an attribute and an attribute
	/// </summary>
	public class TwoLinearsConstraint : Constraint
	{
		int iAtt1;
		int iAtt2;

		/// <summary>
		/// Gets or sets Attribute1
		/// </summary>
		public int Attribute1
		{
			get
			{
				return iAtt1;
			}
			set
			{
				iAtt1 = value;
			}
		}

		/// <summary>
		/// Gets or sets Attribute2
		/// </summary>
		public int Attribute2
		{
			get
			{
				return iAtt2;
			}
			set
			{
				iAtt2 = value;
			}
		}

		/// <summary>
		/// Default ctor
		/// </summary>
		public TwoLinearsConstraint()
		{
			enumType = ConstraintType.TwoLinears;
		}

		/// <summary>
		/// Main ctor
		/// </summary>
		public TwoLinearsConstraint(int iAtt1, ConstraintComparator enumComparator, int iAtt2)
		{
			enumType = ConstraintType.TwoLinears;
			this.Comparator = enumComparator;
			this.iAtt1 = iAtt1;
			this.iAtt2 = iAtt2;
		}
	}
}
