/*
 * Exposes itself through a static instance and, on Awake, caches the GameManager on the object
 * tagged GameController.
 */
using UnityEngine;

public class GameMangerExtra : MonoBehaviour
{

    [HideInInspector]
    public static GameMangerExtra instance;

    GameManager GM;

    void Awake()
    {
        instance = this;
        GM = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameManager>();
    }
    void Start()
    {
    }

    void Update()
    {

    }
}
