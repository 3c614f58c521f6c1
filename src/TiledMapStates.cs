/*
 * Caches a Tiled2Unity map's world size and position once in Awake and exposes them read-only.
 * Without a TiledMap component all three stay zero.
 */
using UnityEngine;
using Tiled2Unity;

public class TiledMapStates : MonoBehaviour {
	
	TiledMap m_tiled_map;
	Vector3 m_position_map;
	float m_heigth_map;
	float m_width_map;
	
	void Awake () {
		m_tiled_map = GetComponent<TiledMap>();
		if (m_tiled_map != null){
			int h = m_tiled_map.MapHeightInPixels;
			int w = m_tiled_map.MapWidthInPixels;

			// Pixels are multiplied by the local scale and the export scale. For example, 640 px
			// at scale 1 with an export scale of 0.01 gives 6.4.
			m_heigth_map = h * transform.localScale.y * m_tiled_map.ExportScale;
			m_width_map = w * transform.localScale.x * m_tiled_map.ExportScale;
			m_position_map = transform.position;
		}
	}

	public Vector3 PositionMap {
		get { return m_position_map; }
	}

	public float HeightMap {
		get { return m_heigth_map; }
	}

	public float WidthMap {
		get { return m_width_map; }
	}
}
