/*
 * Base holder for a color list that only subclasses can assign.
 */
using System.Collections.Generic;

using UnityEngine;

namespace KnowledgeBuilder
{
    public class KBStimulusDataSet
    {
        public List<Color> Colors { get; protected set; }
    }
}
