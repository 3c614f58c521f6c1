// Stand-in for the Tiled2Unity map importer's component (Tiled2Unity.TiledMap): the map's size as
// the host's scene sets it.
using UnityEngine;

namespace Tiled2Unity
{
    public class TiledMap : MonoBehaviour
    {
        public int MapWidthInPixels;
        public int MapHeightInPixels;
        public float ExportScale = 1f;
    }
}
