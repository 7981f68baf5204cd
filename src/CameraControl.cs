/*
 * Switches the view between an orbit script (index 0) and an interior script (index 1) on this
 * object. Both are fed from the target's CarCameras component, which is re-read whenever Target
 * changes. Next depends on the scripts and CarCameras cached by Start and UpdateTarget. It also
 * shows or hides the interior, exterior, rider and speedometer meshes according to the target's
 * flags.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour
{		
  public Transform Target;
  public int DefaultCamera;
  private MonoBehaviour[] m_cameraScript; // Camera controlling scripts
  private int m_currCamera; 

  public CamInterior m_camInt;
  private CamMouseOrbit m_scrMouseOrbit;
  private Transform m_lastTarget;

  private CarCameras m_targetCams;


  /// <summary>
  /// Size of m_cameraScript; DefaultCamera must be 0 or 1 to index it.
  /// </summary>
  private int m_numCameras = 2;


  private void UpdateTarget()
  {
    m_targetCams = Target.GetComponent<CarCameras>();

        // ベースのスクリプト類にカメラ位置を知らせる
    m_camInt.Pos = m_targetCams.interiorCamera;

    m_scrMouseOrbit.target = m_targetCams.CameraLookAtPoint;
    m_scrMouseOrbit.distance = m_targetCams.viewDistance;
    m_scrMouseOrbit.distMinLimit = m_targetCams.viewMinDistance;
    m_scrMouseOrbit.yMinLimit = m_targetCams.viewMinHeight;
  }

  private void Start()
  {      
    m_currCamera = DefaultCamera;
    m_lastTarget = Target;
    m_camInt = (CamInterior)GetComponent(typeof(CamInterior));
    m_scrMouseOrbit = (CamMouseOrbit)GetComponent(typeof(CamMouseOrbit));     

    m_cameraScript = new MonoBehaviour[m_numCameras];
    m_cameraScript[0] = m_scrMouseOrbit;
    m_cameraScript[1] = m_camInt;

      m_camInt.Pos = Target;



    // Skipped without a Target; Update picks up a later assignment, and Next needs that CarCameras
    // before its first switch.
    if (Target)		UpdateTarget();
    for (int i=0; i<m_numCameras; i++)
      m_cameraScript[i].enabled = false;
    // Leaves only the default script enabled, so one camera drives the transform.
    m_cameraScript[m_currCamera].enabled = true;
  }
  
  private void Update()
  {
    // Compares references each frame, so swapping the Target refreshes every camera setting.
    if (m_lastTarget != Target)
    {
      UpdateTarget();
      m_lastTarget = Target;
    }

   
  }
  
  public void Next()
  {
    if (m_currCamera == 0)
    {
      m_scrMouseOrbit.enabled = false;
      m_camInt.enabled = true;
      m_camInt.Pos = m_targetCams.interiorCamera;

      if(m_targetCams.needs_interior_change){
        m_targetCams.interiorMesh.SetActive(true);
        m_targetCams.exteriorMesh.SetActive(false);
      }
      if(m_targetCams.needs_human_hide){
        m_targetCams.human_mesh.SetActive(false);         
      }

      if(m_targetCams.needs_speedo_hide){
        m_targetCams.speedo_mesh.SetActive(true);         
      }

      

      m_currCamera = 1;
    }
    else if (m_currCamera == 1){

      m_camInt.enabled = false;
      m_scrMouseOrbit.enabled = true;
      
      if(m_targetCams.needs_interior_change){
        m_targetCams.interiorMesh.SetActive(false);
        m_targetCams.exteriorMesh.SetActive(true);         
      }  

      if(m_targetCams.needs_human_hide){
        m_targetCams.human_mesh.SetActive(true);         
      }

      if(m_targetCams.needs_speedo_hide){
        m_targetCams.speedo_mesh.SetActive(false);         
      }
      
      m_currCamera = 0;
    }

      
    

  }

 
		
}
