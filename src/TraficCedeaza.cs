/*
 * Carries one public integer field, ocupat, which starts at zero.
 */
using UnityEngine;

public class TraficCedeaza : MonoBehaviour {
	public int ocupat = 0;
}
