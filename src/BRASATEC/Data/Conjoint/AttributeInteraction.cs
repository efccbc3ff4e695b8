/*
 * Treats a pair of attribute indices as a value with field-by-field equality, hashing and
 * ordering. The two-argument constructor stores the smaller index first, so passing the same two
 * indices in either order gives equal objects. CompareTo sorts pairs by first index, then by
 * second.
 */
namespace BRASATEC.Data.Conjoint
{
    using System;

    /// <summary>
    /// Two attributes, 0-based, whose effects interact; the smaller index is kept first.
    /// </summary>
    public class AttributeInteraction : IComparable
    {
        private int iAttribute1;
        private int iAttribute2;

        /// <summary>
        /// The setters store values as given; only the two-argument constructor reorders the pair.
        /// </summary>
        public int Attribute1
        {
            get
            {
                return this.iAttribute1;
            }
            set
            {
                this.iAttribute1 = value;
            }
        }

        public int Attribute2
        {
            get
            {
                return this.iAttribute2;
            }
            set
            {
                this.iAttribute2 = value;
            }
        }

        public static bool Equals(AttributeInteraction ai1, AttributeInteraction ai2)
        {
            return ((ai1.Attribute1 == ai2.Attribute1) && (ai1.Attribute2 == ai2.Attribute2));
        }

        public override bool Equals(object o)
        {
            return Equals(this, (AttributeInteraction) o);
        }

        public override int GetHashCode()
        {
            // Uses the same two fields as Equals, so equal pairs hash alike; for example, (1,2)
            // gives 397 ^ 2 = 399.
            return (this.iAttribute1 * 397) ^ this.iAttribute2;
        }

        public static bool operator ==(AttributeInteraction ai1, AttributeInteraction ai2)
        {
            return ((ai1.Attribute1 == ai2.Attribute1) && (ai1.Attribute2 == ai2.Attribute2));
        }

        public static bool operator !=(AttributeInteraction ai1, AttributeInteraction ai2)
        {
            return !(ai1 == ai2);
        }

        /// <summary>
        /// Leaves both indices at 0 until the setters assign them.
        /// </summary>
        public AttributeInteraction()
        {
        }

        public AttributeInteraction(int iAtt1, int iAtt2)
        {
            // Equal arguments take the else branch. For example, (5,2) is stored as Attribute1 2
            // and Attribute2 5.
            if (iAtt1 < iAtt2)
            {
                this.iAttribute1 = iAtt1;
                this.iAttribute2 = iAtt2;
            }
            else
            {
                this.iAttribute1 = iAtt2;
                this.iAttribute2 = iAtt1;
            }
        }

        public int CompareTo(object obj)
        {
            AttributeInteraction interaction = obj as AttributeInteraction;
            // The first index decides before the second is examined, so (0,3) sorts before (1,2).
            if (this.Attribute1 < interaction.Attribute1)
            {
                return -1;
            }
            if (this.Attribute1 > interaction.Attribute1)
            {
                return 1;
            }
            if (this.Attribute2 < interaction.Attribute2)
            {
                return -1;
            }
            if (this.Attribute2 > interaction.Attribute2)
            {
                return 1;
            }
            return 0;
        }
    }
}
