/*
 * Slides a background sprite vertically inside its parent as the camera moves over a tiled map.
 * The background's spare height over the camera view is spread across the map's spare height.
 * Start reads the camera rig root, the map through its AutoFollowCamScript, and the sprite bounds,
 * and measures all three sizes once. FixedUpdate then turns the camera's Y into a local Y offset.
 */
using UnityEngine;

public class MoveBackground : MonoBehaviour {

	[SerializeField]
	TiledMapStates m_tiled_map_states;

	SpriteRenderer m_sprite_renderer;

	/// <summary>
	/// Holds half-extents in x and y, and full extents in width and height.
	/// </summary>
	struct Size {
		public float x, y;
		public float height, width;
	}

	Size m_size_map;
	Size m_size_camera;
	Size m_size_background;
	
	

	[SerializeField]
	Transform m_camera_control;

	float m_background_camera_diff;
	float m_background_camera_diff_average;
	float m_map_camera_diff;
	bool m_is_map_more_than_background = true;

	// Use this for initialization
	void Start () {
		
        m_camera_control = Camera.main.transform.root;

		m_tiled_map_states = m_camera_control.GetComponent<AutoFollowCamScript>().m_tiled_map_transform.GetComponent<TiledMapStates>();

		m_size_map.x = m_tiled_map_states.WidthMap/2;
		m_size_map.y = Mathf.Abs(m_tiled_map_states.HeightMap/2);
		m_size_map.width  = m_tiled_map_states.WidthMap;
		m_size_map.height = Mathf.Abs(m_tiled_map_states.HeightMap);

		// Orthographic size is half the view height, and the width follows the screen aspect. For
		// example, size 5 on a 1920x1080 screen gives a view 10 tall and about 17.78 wide.
		float height = Camera.main.orthographicSize * 2f;
		float width = height * Screen.width / Screen.height;

		m_size_camera.x = width/2;
		m_size_camera.y = height/2;
		m_size_camera.width = width;
		m_size_camera.height = height;

		m_sprite_renderer = GetComponent<SpriteRenderer>();

		m_size_background.x = m_sprite_renderer.bounds.size.x/2f;
		m_size_background.y = m_sprite_renderer.bounds.size.y/2f;
		m_size_background.width = m_sprite_renderer.bounds.size.x;
		m_size_background.height = m_sprite_renderer.bounds.size.y;

		m_background_camera_diff = m_size_background.height - m_size_camera.height;
		m_background_camera_diff_average = m_background_camera_diff/2;

		m_map_camera_diff = m_size_map.height - m_size_camera.height;

		// Sliding is switched off when the background is at least as tall as the map, or shorter
		// than the view.
		if (m_size_background.height >= m_size_map.height || m_size_background.height < m_size_camera.height)
			m_is_map_more_than_background = false;
	}

	void FixedUpdate () {

		if (m_is_map_more_than_background == false)
			return;

		// With a background of 20, a view of 10 and a map of 40, the divisor is 30. A camera at
		// y=-5 gives an offset of -5, and one at y=-35 gives 30*10/30-5, which is 5.
		transform.localPosition = new Vector3(0, 
											 -m_background_camera_diff_average + Mathf.Abs(m_camera_control.position.y + m_size_camera.y) * m_background_camera_diff/m_map_camera_diff);
	
	}


	void print_size(){
		Debug.Log("Size map " + m_size_map.x + " " + m_size_map.y + " " + m_size_map.width + " " + m_size_map.height);
		Debug.Log("Size camera " + m_size_camera.x + " " + m_size_camera.y + " " + m_size_camera.width + " " + m_size_camera.height);
		Debug.Log("Size background "  + m_size_background.x + " " + m_size_background.y + " " + m_size_background.width + " " + m_size_background.height);

		Debug.Log("b-c" + (m_size_background.height - m_size_camera.height).ToString());
	}
}
