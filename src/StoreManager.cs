using UnityEngine;

/// <summary>
/// The store screen. MenuManager hides its dialogue panel each time the store opens.
/// </summary>
public class StoreManager : MonoBehaviour
{
    public Transform _DialoguePanel;
}
