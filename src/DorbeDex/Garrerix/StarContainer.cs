/*
 * Holds three star counts indexed by UnlockCategory, with equality and hashing over all three
 * entries, so equal counts compare and hash alike. An int[] converts to it implicitly by copying.
 */
using System;
using DorbeDex.Garrerix;
using DorbeDex.Garrerix.Stats;
using DorbeDex.Garrerix.UI;
using Random = System.Random;

namespace DorbeDex.Garrerix
{
    public class StarContainer
    {
        /// <summary>
        /// Const because everything is layed out based on an expectation of 3 stars.
        /// </summary>
        private const int MAX_UNLOCK_STARS = 3;

        private int[] stars;


        public int bronzeStars
        {
            // The array has three slots, so UnlockCategory values used here must lie in 0..2.
            get { return stars[(int) UnlockCategory.BRONZE]; }
            set { stars[(int) UnlockCategory.BRONZE] = value; }
        }

        public int silverStars
        {
            get { return stars[(int) UnlockCategory.SILVER]; }
            set { stars[(int) UnlockCategory.SILVER] = value; }
        }

        public int goldStars
        {
            get { return stars[(int) UnlockCategory.GOLD]; }
            set { stars[(int) UnlockCategory.GOLD] = value; }
        }

        public StarContainer()
        {
            stars = new int[MAX_UNLOCK_STARS];
        }

        public StarContainer(int[] stars)
        {
            this.stars = new int[MAX_UNLOCK_STARS];
            // A shorter array leaves the remaining counts at 0. An array longer than three makes
            // Array.Copy throw ArgumentException, and null throws ArgumentNullException.
            Array.Copy(stars, this.stars, stars.Length);
        }

        /// <summary>
        /// Copies the array, so later changes to the source array don't reach the container.
        /// </summary>
        public static implicit operator StarContainer(int[] stars)
        {
            return new StarContainer(stars);
        }


        public static bool operator ==(StarContainer first, StarContainer second)
        {
            // Two nulls are equal, and exactly one null is unequal.
            if (ReferenceEquals(first, null) || ReferenceEquals(second, null))
            {
                return ReferenceEquals(first, null) && ReferenceEquals(second, null);
            }

            for (int i = 0; i < MAX_UNLOCK_STARS; ++i)
            {
                if (first.stars[i] != second.stars[i])
                {
                    return false;
                }
            }

            return true;
        }

        public static bool operator !=(StarContainer first, StarContainer second)
        {
            // Mirrors ==: true when exactly one side is null.
            if (ReferenceEquals(first, null) || ReferenceEquals(second, null))
            {
                return !ReferenceEquals(first, null) || !ReferenceEquals(second, null);
            }

            for (int i = 0; i < MAX_UNLOCK_STARS; ++i)
            {
                if (first.stars[i] != second.stars[i])
                {
                    return true;
                }
            }

            return false;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                for (int i = 0; i < MAX_UNLOCK_STARS; ++i)
                {
                    // For counts 1, 2, 3 the hash is ((17*31+1)*31+2)*31+3 = 507473; unchecked
                    // lets large counts wrap instead of throwing.
                    hash = hash * 31 + stars[i];
                }
                return hash;
            }
        }

        public override bool Equals(object obj)
        {
            // The as-cast yields null for other types, and == here is the overloaded operator
            // since both operands are typed StarContainer, so non-containers compare unequal.
            return obj as StarContainer == this;
        }
    }
}
