/*
 * Counts how often a tile's special features were used by folding in tile snapshots one at a time.
 * A snapshot whose previous feature is not None adds to a per-feature tally and to the overall
 * count. It then goes into one of two buckets: the three Pulled feature types, or every other
 * feature.
 */
namespace Assets.Scripts.Solver.Datatypes
{
    using Assets.Scripts.GameState;
    using System.Collections.Generic;

    public class TileStatistics
    {
        public int NumberOfUsages;
        public int NumberOfUsagesForCommonFeatures;
        public int NumberOfUsagesForSpecialFeatures;
        public Dictionary<SpecialFeatureType, int> UsagesOfSpecialFeatures;

        public TileStatistics()
        {
            this.NumberOfUsages = 0;
            this.NumberOfUsagesForCommonFeatures = 0;
            this.NumberOfUsagesForSpecialFeatures = 0;
            this.UsagesOfSpecialFeatures = new Dictionary<SpecialFeatureType, int>();
        }

        /// <summary>
        /// NumberOfUsages always equals the common count plus the special count. Example: snapshots
        /// with PulledTo, None and one other feature give usages 2, common 1 and special 1.
        /// </summary>
        public void Aggregate(TileStateSnapshot tileStateSnapshot)
        {
            var usedFeature = tileStateSnapshot.PreviousSpecialFeatureUsed;

            if (usedFeature == SpecialFeatureType.None)
            {
                return;
            }

            // The key is first created at zero because incrementing a missing key through the
            // indexer would throw KeyNotFoundException.
            if (!this.UsagesOfSpecialFeatures.ContainsKey(usedFeature))
            {
                this.UsagesOfSpecialFeatures[usedFeature] = 0;
            }

            this.UsagesOfSpecialFeatures[usedFeature]++;
            this.NumberOfUsages++;
            if (usedFeature == SpecialFeatureType.PulledByPlayer ||
                usedFeature == SpecialFeatureType.PulledTo ||
                usedFeature == SpecialFeatureType.PulledByMagnes)
            {
                this.NumberOfUsagesForCommonFeatures++;
            }
            else
            {
                this.NumberOfUsagesForSpecialFeatures++;
            }
        }
    }
}
