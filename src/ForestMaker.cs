/*
 * Replaces scene objects tagged "tree" with vegetation prefabs from Resources/Vegetation. Each one
 * is matched by exact name, the copy takes its position and rotation, and the copy is parented
 * under this object. Start runs one loop per prefab kind, fifteen in all. Tagged objects whose
 * name matches none of them stay in place.
 */
using UnityEngine;

public class ForestMaker : MonoBehaviour {

  /// <summary>
  /// Prefabs loaded in Start; each field pairs with one placeholder name in the loops below.
  /// </summary>
  GameObject bush_01;
  GameObject fir_02;
  GameObject grass_01;
	GameObject grass_02;
	GameObject grass_04;
	GameObject grass_05;
	GameObject grass_07;
	GameObject oak_01;
	GameObject oak_02;
	GameObject tree_01;
	GameObject tree_02;
	GameObject tree_03;
	GameObject tree_04;

  GameObject planta0;
  GameObject rear;


	void Start () {

    // Resources.Load takes a path under a Resources folder without extension, so each asset must
    // sit at exactly this path.
    bush_01 = (GameObject)Resources.Load("Vegetation/bush-01");
    fir_02 = (GameObject)Resources.Load("Vegetation/fir-02");
    grass_01 = (GameObject)Resources.Load("Vegetation/grass-01");
    grass_02 = (GameObject)Resources.Load("Vegetation/grass-02");
    grass_04 = (GameObject)Resources.Load("Vegetation/grass-04");
    grass_05 = (GameObject)Resources.Load("Vegetation/grass-05");
    grass_07 = (GameObject)Resources.Load("Vegetation/grass-07");
    oak_01 = (GameObject)Resources.Load("Vegetation/oak-01");
    oak_02 = (GameObject)Resources.Load("Vegetation/oak-02");
    tree_01 = (GameObject)Resources.Load("Vegetation/tree-01");
    tree_02 = (GameObject)Resources.Load("Vegetation/tree-02");
    tree_03 = (GameObject)Resources.Load("Vegetation/tree-03");
    tree_04 = (GameObject)Resources.Load("Vegetation/tree-04");

    planta0 = (GameObject)Resources.Load("Vegetation/planta0");
    rear = (GameObject)Resources.Load("Vegetation/rear");

    // Reused by every loop to parent the copy it just made.
    GameObject go;    

    // The name must equal the string exactly, so a placeholder renamed to "bush-01 (1)" is left
    // unchanged.
    foreach (GameObject _tree in GameObject.FindGameObjectsWithTag("tree"))
    {
      if(_tree.name == "bush-01"){
        // Instantiate names the copy "bush-01(Clone)", so even if the prefab carries the "tree"
        // tag, no later loop matches and copies it again.
        go = (GameObject)Instantiate(bush_01, _tree.transform.position, _tree.transform.rotation);
        // Setting parent keeps the world position, so the copy stays where the placeholder was.
        go.transform.parent = transform;
        // Destroy takes effect at frame end, so later FindGameObjectsWithTag calls in this Start
        // still return the placeholder. It is passed over only because its name matches no other
        // loop.
        Destroy(_tree);
      }
    }


    // Each loop searches all tagged objects again, so Start scans the scene fifteen times.
    foreach (GameObject _tree in GameObject.FindGameObjectsWithTag("tree"))
    {
      if(_tree.name == "fir-02"){
        go = (GameObject)Instantiate(fir_02, _tree.transform.position, _tree.transform.rotation);
        go.transform.parent = transform;
        Destroy(_tree);
      }
    }

    foreach (GameObject _tree in GameObject.FindGameObjectsWithTag("tree"))
    {
      if(_tree.name == "grass-01"){
        go = (GameObject)Instantiate(grass_01, _tree.transform.position, _tree.transform.rotation);
        go.transform.parent = transform;
        Destroy(_tree);
      }
    }

    foreach (GameObject _tree in GameObject.FindGameObjectsWithTag("tree"))
    {
      if(_tree.name == "grass-02"){
        go = (GameObject)Instantiate(grass_02, _tree.transform.position, _tree.transform.rotation);
        go.transform.parent = transform;
        Destroy(_tree);
      }
    }

    foreach (GameObject _tree in GameObject.FindGameObjectsWithTag("tree"))
    {
      if(_tree.name == "grass-04"){
        go = (GameObject)Instantiate(grass_04, _tree.transform.position, _tree.transform.rotation);
        go.transform.parent = transform;
        Destroy(_tree);
      }
    }

    foreach (GameObject _tree in GameObject.FindGameObjectsWithTag("tree"))
    {
      if(_tree.name == "grass-05"){
        go = (GameObject)Instantiate(grass_05, _tree.transform.position, _tree.transform.rotation);
        go.transform.parent = transform;
        Destroy(_tree);
      }
    }

    foreach (GameObject _tree in GameObject.FindGameObjectsWithTag("tree"))
    {
      if(_tree.name == "grass-07"){
        go = (GameObject)Instantiate(grass_07, _tree.transform.position, _tree.transform.rotation);
        go.transform.parent = transform;
        Destroy(_tree);
      }
    }

    foreach (GameObject _tree in GameObject.FindGameObjectsWithTag("tree"))
    {
      if(_tree.name == "oak-01"){
        go = (GameObject)Instantiate(oak_01, _tree.transform.position, _tree.transform.rotation);
        go.transform.parent = transform;
        Destroy(_tree);
      }
    }

    foreach (GameObject _tree in GameObject.FindGameObjectsWithTag("tree"))
    {
      if(_tree.name == "oak-02"){
        go = (GameObject)Instantiate(oak_02, _tree.transform.position, _tree.transform.rotation);
        go.transform.parent = transform;
        Destroy(_tree);
      }
    }

    foreach (GameObject _tree in GameObject.FindGameObjectsWithTag("tree"))
    {
      if(_tree.name == "tree-01"){
        go = (GameObject)Instantiate(tree_01, _tree.transform.position, _tree.transform.rotation);
        go.transform.parent = transform;
        Destroy(_tree);
      }
    }

    foreach (GameObject _tree in GameObject.FindGameObjectsWithTag("tree"))
    {
      if(_tree.name == "tree-02"){
        go = (GameObject)Instantiate(tree_02, _tree.transform.position, _tree.transform.rotation);
        go.transform.parent = transform;
        Destroy(_tree);
      }
    }

    foreach (GameObject _tree in GameObject.FindGameObjectsWithTag("tree"))
    {
      if(_tree.name == "tree-03"){
        go = (GameObject)Instantiate(tree_03, _tree.transform.position, _tree.transform.rotation);
        go.transform.parent = transform;
        Destroy(_tree);
      }
    }

    foreach (GameObject _tree in GameObject.FindGameObjectsWithTag("tree"))
    {
      if(_tree.name == "tree-04"){
        go = (GameObject)Instantiate(tree_04, _tree.transform.position, _tree.transform.rotation);
        go.transform.parent = transform;
        Destroy(_tree);
      }
    }

    foreach (GameObject _tree in GameObject.FindGameObjectsWithTag("tree"))
    {
      if(_tree.name == "planta0"){
        go = (GameObject)Instantiate(planta0, _tree.transform.position, _tree.transform.rotation);
        go.transform.parent = transform;
        Destroy(_tree);
      }
    }


    // Last kind; after this loop every placeholder with a listed name has a copy and is queued for
    // destruction.
    foreach (GameObject _tree in GameObject.FindGameObjectsWithTag("tree"))
    {
      if(_tree.name == "rear"){
        go = (GameObject)Instantiate(rear, _tree.transform.position, _tree.transform.rotation);
        go.transform.parent = transform;
        Destroy(_tree);
      }
    }

	}
}
