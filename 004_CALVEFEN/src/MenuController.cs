using UnityEngine;

/// <summary>
/// Marks the object under the main menu's UI root that holds the menu pages; ViewModel registers
/// every MenuPage beneath it.
/// </summary>
public class MenuController : MonoBehaviour
{
}
