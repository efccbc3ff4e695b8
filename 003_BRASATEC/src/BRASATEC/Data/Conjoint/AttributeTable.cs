using System.Collections.Generic;
using System.Collections;
using System;
using BRASATEC.Data.ConjointAttributes;
using BRASATEC.Data;
using System.Xml.Serialization;

namespace LClassWin.LClassProject
{
	/// <summary>
	/// Encapsulates the attribute table functionality
	/// </summary>
	public class AttributeTable
	{
        /// <summary>
        /// Attribute positions in this list are the indexes that interactions and
        /// AttLevelToVariableIdx refer to.
        /// </summary>
        private List<BRASATEC.Data.ConjointAttributes.Attribute> lstAttributes = new List<BRASATEC.Data.ConjointAttributes.Attribute>();
		/// <summary>
		/// Each interaction is its own key, so interactions must be comparable, and Interactions
		/// returns them in sorted order rather than insertion order.
		/// </summary>
		private SortedList aoInteractions = new SortedList();

		/// <summary>
		/// Gets the attributes
		/// </summary>
		public BRASATEC.Data.ConjointAttributes.Attribute[] Attributes
		{
			get
			{
                // Converts the list to an array of attributes
                return lstAttributes.ToArray();
			}
			set
			{
				// The setter appends the attributes, as XmlSerializer needs when deserializing.
				this.AddAttributeArray(value);
			}
		}

		/// <summary>
		/// Gets the interactions
		/// </summary>
		public AttributeInteraction[] Interactions
		{
			get
			{
				if(aoInteractions.Count == 0)
					return new AttributeInteraction[0];

				AttributeInteraction[] aInteractions = new AttributeInteraction[aoInteractions.Count];
				aoInteractions.Values.CopyTo(aInteractions, 0);
				return aInteractions;
			}
			set
			{
				foreach(AttributeInteraction ai in value)
				{
					this.AddInteraction(ai);
				}
			}
		}

		/// <summary>
		/// Gets or sets a particular attribute
		/// </summary>
		[XmlIgnore]
        public BRASATEC.Data.ConjointAttributes.Attribute this[int iIdx]
		{
			get
			{
                return lstAttributes[iIdx];
			}
			set
			{
                lstAttributes[iIdx] = value;
			}
		}

		/// <summary>
		/// Gets the number of attributes
		/// </summary>
		[XmlIgnore]
		public int AttributeCount
		{
			get
			{
                return lstAttributes.Count;
			}
		}

		/// <summary>
		/// Returns true or false depending upon whether the level values for ALL attributes
		/// have been initialized
		/// </summary>
		/// <exception>Throws an exception if one attribute is initialized and not another</exception>
		[XmlIgnore]
		public bool AttributeLevelValuesInitialized
		{
			get
			{
				int iInitialized = 0;
                for (int i = 0; i < lstAttributes.Count; i++)
				{
					if(this[i].LevelValuesInitialized)
						iInitialized++;
				}

                // The levels must be initialized for all attributes or for none; a mix throws. An
                // empty table returns false.
                if ((iInitialized != 0) && (iInitialized != lstAttributes.Count))
					throw new Exception("Some attributes have initialized level values while others do not.  This is usually caused by an invalid ATT file.");

				// Returns true if at LEAST one attribute is initialized
				return iInitialized > 0;
			}
		}

		/// <summary>
		/// Returns true or false depending upon whether the labels for ALL attributes
		/// have been initialized
		/// </summary>
		/// <exception>Throws an exception if one attribute is initialized and not another</exception>
		[XmlIgnore]
		public bool AttributeLabelsInitialized
		{
			get
			{
				int iInitialized = 0;
				for(int i = 0; i < lstAttributes.Count; i++)
				{
					if(this[i].Label != null && this[i].Label.Length > 0)
						iInitialized++;
				}

				// Labels must be set for all attributes or for none; a mix throws. An empty table
				// returns false.
				if((iInitialized != 0) && (iInitialized != lstAttributes.Count))
					throw new Exception("Some attributes have initialized labels while others do not.  This is usually caused by an invalid ATT file.");

				// Returns true if at LEAST one attribute is initialized
				return iInitialized > 0;
			}
		}

		/// <summary>
		/// Gets the number of interactions
		/// </summary>
		[XmlIgnore]
		public int InteractionCount
		{
			get
			{
				return aoInteractions.Count;
			}
		}

		/// <summary>
		/// Gets the number of variables represented by the table
		/// </summary>
		[XmlIgnore]
		public int VariableCount
		{
			get
			{
				int iVars = 0;

                foreach (BRASATEC.Data.ConjointAttributes.Attribute att in lstAttributes)
				{
					// Effects coding adds levels minus 1 variables, Linear and Quadratic add one
					// each, and any other coding method adds none.
					if(att.CodingMethod == AttributeCodingMethod.EffectsCoded)
					{
						iVars += att.LevelCount - 1;
					}
					else if(att.CodingMethod == AttributeCodingMethod.Linear ||
						att.CodingMethod == AttributeCodingMethod.Quadratic)
					{
						iVars++;
					}
				}

				int a = 0;
				int b = 0;
				foreach(AttributeInteraction ai in aoInteractions.Values)
				{
					a = 0;
					b = 0;

					// Attribute1 and Attribute2 must be valid indexes into the attribute list, or
					// the indexer throws.
					if(this[ai.Attribute1].CodingMethod == AttributeCodingMethod.EffectsCoded)
					{
						a = this[ai.Attribute1].LevelCount - 1;
					}
					else if(this[ai.Attribute1].CodingMethod == AttributeCodingMethod.Linear ||
						this[ai.Attribute1].CodingMethod == AttributeCodingMethod.Quadratic)
					{
						a = 1;
					}

					if(this[ai.Attribute2].CodingMethod == AttributeCodingMethod.EffectsCoded)
					{
						b = this[ai.Attribute2].LevelCount - 1;
					}
					else if(this[ai.Attribute2].CodingMethod == AttributeCodingMethod.Linear ||
						this[ai.Attribute2].CodingMethod == AttributeCodingMethod.Quadratic)
					{
						b = 1;
					}

					// An interaction adds the product of the two attributes' counts. Example: 4
					// effects-coded levels with one linear attribute gives 3 for the main effect,
					// 1 for the linear one and 3 × 1 for the interaction, 7 in total.
					iVars += a * b;
				}

				return iVars;
			}
		}

		public AttributeTable()
		{	
		}

		/// <summary>
		/// Adds an attribute
		/// </summary>
		/// <param name="att">The attribute to add</param>
		public void AddAttribute(BRASATEC.Data.ConjointAttributes.Attribute att)
		{
            lstAttributes.Add(att);
		}

		/// <summary>
		/// Adds an array of attributes
		/// </summary>
		/// <param name="aoAtts">The array of Attribute objects</param>
		public void AddAttributeArray(BRASATEC.Data.ConjointAttributes.Attribute[] aoAtts)
		{
			foreach(BRASATEC.Data.ConjointAttributes.Attribute att in aoAtts)
				lstAttributes.Add(att);
		}

		/// <summary>
		/// Removes an attribute
		/// </summary>
		/// <param name="iAtt">The attribute to remove</param>
		public void RemoveAttribute(int iAtt)
		{
			lstAttributes.RemoveAt(iAtt);
		}
		
		/// <summary>
		/// Adds an attribute interaction
		/// </summary>
		/// <param name="ai">The AttributeInteraction to add</param>
		/// <returns>True if added and false if not (attribute interaction is already added</returns>
		public bool AddInteraction(AttributeInteraction ai)
		{
			for(int i = 0; i < aoInteractions.Count; i++)
			{
				// The == comparison decides what counts as a duplicate. SortedList.Add also throws
				// on a key that compares equal.
				if(ai == (AttributeInteraction)aoInteractions.GetByIndex(i))
				{
					return false;	// exists
				}
			}

			aoInteractions.Add(ai, ai);
			return true;
		}

		/// <summary>
		/// Removes an attribute interaction from the list
		/// </summary>
		/// <param name="iIdx">The attribute index</param>
		public void RemoveInteraction(int iIdx)
		{
			aoInteractions.RemoveAt(iIdx);
		}

		/// <summary>
		/// Gets the variable index that corresponds represents an attribute and level that is one of
		/// the "variable producers" in the table (i.e., a level that is coded (besides the base level))
		/// </summary>
		/// <param name="iAtt">The attribute index</param>
		/// <param name="iLev">The level index (real)</param>
		/// <returns>The variable index</returns>
		public int AttLevelToVariableIdx(int iAtt, int iLev)
		{
			int iVarIdx = 0;

			// Only LevelCount - 1 of each earlier attribute is summed, whatever its coding method,
			// and iLev is not used. Example: level counts 3 and 4 give attribute 2 a start index
			// of 5.
			for(int i = 0; i < iAtt; i++)
			{
				iVarIdx += this[i].LevelCount-1;
			}

			return iVarIdx;
		}
	}
}
