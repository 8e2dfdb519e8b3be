using UnityEngine;
using System;

/// <summary>
/// Route data for one starting city and the paths leading out of it.
/// </summary>
[Serializable]
public class City{
    public string startingCityName;
    public CityPaths[] cityPath;

    public GameObject[] pathPointsObject;

}

[Serializable]
public class CityPaths
{
    // End City Name
    public string endCityName;

    public GameObject pathSprite;

    // Time between 2 cities
    public float gameTime;
    public float gameShowTime;
    // Distance between 2 cities
    public int pathDistane;
    //Cash
    public int cash;

    //Pessenger Drop Points
    public Transform pessengerDropPoint, midStop1, midStop2;

    public Transform[] distanceWaypoints;
}
