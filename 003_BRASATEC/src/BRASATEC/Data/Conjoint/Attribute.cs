namespace LClassWin.LClassProject
{
	/*************************/
	/*** Attribute class ***/
	/************************/

	public enum AttributeCodingMethod: int
	{
		PartWorth, Linear, UserSpecified, Excluded
	}

	public enum AttributeRankOrder: int
	{
		None, BestToWorst, WorstToBest
	}

	public class AttributeLevel
	{
		private string strLabel = string.Empty;
		private double dVal;

		public string Label {
			get {
				if(strLabel == null) return null;
				return string.Copy(strLabel);
			}
			// A label that is blank after trimming is stored as null, and the getter then returns
			// null.
			set {
				if(value.Trim().Length > 0)
					strLabel = value.Trim();
				else strLabel = null;
			}
		}

		public double Value {
			get {
				return dVal;
			}
			set {
				dVal = value;
			}
		}

		public AttributeLevel() {}
		public AttributeLevel(string strLabel, double dVal)
		{
			Label = strLabel;
			Value = dVal;
		}
	}

	public class Attribute
	{
		private string strLabel = string.Empty;
		private AttributeCodingMethod enumCoding;
		private AttributeRankOrder enumOrder;

		private System.Collections.ArrayList aoLevels = new System.Collections.ArrayList();

		public AttributeLevel[] Levels
		{
			get {
				// The array is a new copy, but the level objects in it are the same ones held
				// here.
				if(aoLevels.Count == 0) return new AttributeLevel[0];

				AttributeLevel[] clevs = new AttributeLevel[aoLevels.Count];
				aoLevels.CopyTo(clevs);

				return clevs;
			}
			// Assigning appends each level to the existing list rather than replacing it, so XML
			// deserialization fills an empty list.
			set {
				foreach(AttributeLevel lev in value)
					AddLevel(lev);
			}
		}

		public string Label {
			get {
				if(strLabel == null) return null;
				return string.Copy(strLabel);
			}
			set {
				if(value.Trim().Length > 0)
					strLabel = value.Trim();
				else strLabel = null;
			}
		}

		public AttributeCodingMethod CodingMethod
		{
			get { return enumCoding; }
			set { enumCoding = value; }
		}

		public AttributeRankOrder RankOrder
		{
			get { return enumOrder; }
			set { enumOrder = value; }
		}

		/// <summary>
		/// Kept out of XML so that only Levels, Label, CodingMethod and RankOrder are saved.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public AttributeLevel this[int iIndex]
		{
			get { return (AttributeLevel)(aoLevels[iIndex]); }
			set { aoLevels[iIndex] = value; }
		}

		[System.Xml.Serialization.XmlIgnore]
		public int LevelCount
		{
			get { return aoLevels.Count; }
		}

		[System.Xml.Serialization.XmlIgnore]
		public bool LevelValuesInitialized
		{
			// A level whose value is exactly zero counts as unset, so an attribute whose levels
			// are all zero reports false.
			get {
				for(int i=0; i<this.LevelCount; i++)
					if(this[i].Value != 0)
						return true;
				return false;
			}
		}

		public Attribute() { }

		public Attribute(string strLabel,
						AttributeCodingMethod enumCoding,
						AttributeRankOrder enumOrder)
		{
			Label = strLabel;
			CodingMethod = enumCoding;
			RankOrder = enumOrder;
		}
	
		public Attribute(string strLabel,
						AttributeCodingMethod enumCoding,
						AttributeRankOrder enumOrder,
						System.Collections.ArrayList aoLevels)
		{
			Label = strLabel;
			CodingMethod = enumCoding;
			RankOrder = enumOrder;
			// The caller's list is stored as is, so later changes through either reference show in
			// both.
			this.aoLevels = aoLevels;
		}

		/// <summary>
		/// Returns the index of the new level.
		/// </summary>
		public int AddLevel(AttributeLevel lev)
		{
			return aoLevels.Add(lev);
		}

		public void RemoveLevel(int iIndex)
		{
			aoLevels.RemoveAt(iIndex);
		}

		public void RemoveAllLevels()
		{
			aoLevels.Clear();
		}
	}
}
