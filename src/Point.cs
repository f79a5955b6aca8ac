using UnityEngine;

/// <summary>
/// A spot to cover with foam: AddPena marks it when foam falls near. The scene tags its objects
/// "point", and Clear drops water on each of them.
/// </summary>
public class Point : MonoBehaviour {

    public bool isActive;
}
