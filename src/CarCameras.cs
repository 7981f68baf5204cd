/*
 * Per-vehicle camera data read by CameraControl: the interior camera point, the orbit look-at
 * point and limits, and which meshes to swap or hide for the interior view.
 */
using UnityEngine;

// Changeable variables
public class CarCameras : MonoBehaviour
{
  public bool needs_interior_change = false;
  public bool needs_human_hide = false;
  public bool needs_speedo_hide = false;

  public GameObject interiorMesh;
  public GameObject exteriorMesh;
  public GameObject human_mesh;
  public GameObject speedo_mesh;

  public Transform interiorCamera;
	public Transform CameraLookAtPoint;

	public float viewDistance = 10f;
	public float viewHeight = 3.5f;
	public float viewDamping = 3f;
	public float viewMinHeight = 1.5f;
	public float viewMinDistance = 3.8f;

  private int m_currentFixedCam;
}
