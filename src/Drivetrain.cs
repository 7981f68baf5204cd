using UnityEngine;

/// <summary>
/// The bike's drivetrain; MainGameplay only names the type.
/// </summary>
public class Drivetrain : MonoBehaviour {
}
