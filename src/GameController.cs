/*
 * Sets up a bus-driving level from saved player settings. On scene start it reads the current
 * level from PlayerPrefs and passes it to _GameController as the city number. That method resets
 * the selected bus's comfort, moves the passengers to the spawn for the current level and shows
 * that level's pick-up point. On the first call after Start it also activates and places the
 * chosen bus and the driver. Given a path number from 1 to 4, it switches on that path's objects,
 * loads the path's time limit into the sibling Timer and starts it, and copies the path's distance
 * waypoints into a shared buffer.
 */
using UnityEngine;

/// <summary>
/// Expects a Timer component on the same GameObject, because _GameController fetches it with
/// GetComponent on every call and writes to it directly.
/// </summary>
public class GameController : MonoBehaviour
{	
	/// <summary>
	/// Start sets this to true, and the first _GameController call that places the bus and driver
	/// clears it. Later calls, such as starting another path, leave both the bus and the driver
	/// where they are.
	/// </summary>
	[HideInInspector]
	public bool IsStart;

	[SerializeField]
    private GameObject driver;
	/// <summary>
	/// A single transform that every _GameController call moves and rotates, as a unit, onto
	/// pessengersSpwan for the current level.
	/// </summary>
	public Transform _Pessengers;
	public GameObject[] bus;
	/// <summary>
	/// pessengerPickPoints and pessengersSpwan are indexed by the saved CurrentLevel minus one,
	/// while busStartSpwan and driverSpwan use cityNum minus one. From Start both numbers hold the
	/// same value, so level 1 uses element 0 of each array.
	/// </summary>
	public Transform[] pessengerPickPoints;
	public Transform[] busStartSpwan;
	public Transform[] driverSpwan;
	public Transform[] pessengersSpwan;
	/// <summary>
	/// Indexed by cityNum minus one. Each City's pathPointsObject and cityPath arrays are indexed
	/// by path number minus one, so every city needs at least as many entries as the highest path
	/// number requested for it.
	/// </summary>
	public City[] cities;
	/// <summary>
	/// Start gives this eight slots, and each path start overwrites it from index 0 with the chosen
	/// path's distanceWaypoints. A path may therefore have at most eight waypoints, since a ninth
	/// throws IndexOutOfRangeException. A shorter path leaves the higher slots holding whatever an
	/// earlier path wrote.
	/// </summary>
	Transform[] points;
	private int seleced;
	/// <summary>
	/// Runs once when the scene loads, so IsStart and the points buffer are ready before the first
	/// _GameController call, which Start makes itself.
	/// </summary>
	private void Start()
	{
		// Keeps the device screen from dimming or locking while the level is played.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		points = new Transform[8];
		IsStart = true;
		
		// Resets this saved key to 0 each time the scene starts, before the level is built.
		PlayerPrefs.SetInt("SpwanPointsGenrated", 0);
		// Path number 0 falls to the default of the inner switch, so this first call only stamps
		// the timer and places the passengers, pick-up point, bus and driver. No path objects are
		// shown and the timer is not started. If CurrentLevel was never saved, GetInt returns 0
		// and nothing happens beyond the timer stamp.
		_GameController(PlayerPrefs.GetInt("CurrentLevel"), 0);
	}
	/// <summary>
	/// Both arguments are 1-based; cityNum 1 to 4 and pathNUm 1 to 4 select work, and any other
	/// value reaches a default branch that does nothing. Every city branch and every path branch
	/// runs the same steps with only the index changed. A change to one must therefore be repeated
	/// in all four city blocks and all sixteen path blocks.
	/// </summary>
	public void _GameController(int cityNum,int pathNUm)
	{
		// Stamps the current game time on the Timer before the switch, so it is recorded even when
		// cityNum matches no case.
		gameObject.GetComponent<Timer>().t = Time.time;
		switch (cityNum)
		{
			case 1:
				// Comfort is reset to 100 on every call, including path starts after the first.
				// The bus is picked by the saved SelectedPlayer index, which is 0 when the key is
				// missing.
				bus[PlayerPrefs.GetInt("SelectedPlayer")].GetComponent<PlayerController>().pessengerComfort = 100;
				// Uses the saved level rather than cityNum for this index; with CurrentLevel 2,
				// the passengers move to pessengersSpwan[1].
				_Pessengers.position = pessengersSpwan[ PlayerPrefs.GetInt("CurrentLevel") - 1].position;
				_Pessengers.rotation = pessengersSpwan[PlayerPrefs.GetInt("CurrentLevel") - 1].rotation;

				// This class only ever activates pick-up points and never deactivates them, so
				// once shown for a level, the point stays active across later calls.
				pessengerPickPoints[PlayerPrefs.GetInt("CurrentLevel") - 1].gameObject.SetActive(true);
				// Bus activation and placement happen once per scene. For example, a later call
				// with cityNum 1 and pathNUm 2 skips this block and keeps the bus at its current
				// position.
				if (IsStart)
				{
					bus[PlayerPrefs.GetInt("SelectedPlayer")].gameObject.SetActive(true);
					// Position is copied in world space but rotation as localRotation, so the
					// spawn's rotation relative to its parent becomes the bus's rotation relative
					// to its own parent.
					bus[PlayerPrefs.GetInt("SelectedPlayer")].transform.position = busStartSpwan[cityNum - 1].position;
					bus[PlayerPrefs.GetInt("SelectedPlayer")].transform.localRotation = busStartSpwan[cityNum - 1].localRotation;
					driver.transform.position = driverSpwan[cityNum - 1].position;
					driver.transform.localRotation = driverSpwan[cityNum - 1].localRotation;
					IsStart = false;
				}
				switch (pathNUm)
				{			
					case 1:
						// Example: cityNum 1 and pathNUm 1 turn on cities[0].pathPointsObject[0],
						// plus the sprite, both mid stops and the drop point of
						// cities[0].cityPath[0]. No other path's objects are switched off here.
						cities[cityNum - 1].pathPointsObject[pathNUm - 1].SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].pathSprite.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].midStop1.gameObject.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].midStop2.gameObject.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].pessengerDropPoint.gameObject.SetActive(true);
						// Total and remaining time both start at the path's gameTime, so the
						// countdown begins full. isTimeStart is set only after both values are in
						// place.
						gameObject.GetComponent<Timer>().gameTime = cities[cityNum - 1].cityPath[pathNUm - 1].gameTime;
						gameObject.GetComponent<Timer>().RemainingTime = cities[cityNum - 1].cityPath[pathNUm - 1].gameTime;
						gameObject.GetComponent<Timer>().isTimeStart = true;
						// Copies the path's waypoint transforms into points slot by slot, starting
						// at 0.
						for (int i = 0; i < cities[cityNum - 1].cityPath[pathNUm - 1].distanceWaypoints.Length; i++)
						{
							points[i] = cities[cityNum - 1].cityPath[pathNUm - 1].distanceWaypoints[i];
						}
						break;
					// Same steps as path 1, using index 1.
					case 2:
						cities[cityNum - 1].pathPointsObject[pathNUm - 1].SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].pathSprite.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].midStop1.gameObject.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].midStop2.gameObject.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].pessengerDropPoint.gameObject.SetActive(true);
						gameObject.GetComponent<Timer>().gameTime = cities[cityNum - 1].cityPath[pathNUm - 1].gameTime;
						gameObject.GetComponent<Timer>().RemainingTime = cities[cityNum - 1].cityPath[pathNUm - 1].gameTime;
						gameObject.GetComponent<Timer>().isTimeStart = true;
						for (int i = 0; i < cities[cityNum - 1].cityPath[pathNUm - 1].distanceWaypoints.Length; i++)
						{
							points[i] = cities[cityNum - 1].cityPath[pathNUm - 1].distanceWaypoints[i];
						}
						break;
					case 3:
						cities[cityNum - 1].pathPointsObject[pathNUm - 1].SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].pathSprite.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].midStop1.gameObject.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].midStop2.gameObject.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].pessengerDropPoint.gameObject.SetActive(true);
						gameObject.GetComponent<Timer>().gameTime = cities[cityNum - 1].cityPath[pathNUm - 1].gameTime;
						gameObject.GetComponent<Timer>().RemainingTime = cities[cityNum - 1].cityPath[pathNUm - 1].gameTime;
						gameObject.GetComponent<Timer>().isTimeStart = true;
						for (int i = 0; i < cities[cityNum - 1].cityPath[pathNUm - 1].distanceWaypoints.Length; i++)
						{
							points[i] = cities[cityNum - 1].cityPath[pathNUm - 1].distanceWaypoints[i];
						}
						break;
					case 4:
						cities[cityNum - 1].pathPointsObject[pathNUm - 1].SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].pathSprite.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].midStop1.gameObject.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].midStop2.gameObject.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].pessengerDropPoint.gameObject.SetActive(true);
						gameObject.GetComponent<Timer>().gameTime = cities[cityNum - 1].cityPath[pathNUm - 1].gameTime;
						gameObject.GetComponent<Timer>().RemainingTime = cities[cityNum - 1].cityPath[pathNUm - 1].gameTime;
						gameObject.GetComponent<Timer>().isTimeStart = true;
						for (int i = 0; i < cities[cityNum - 1].cityPath[pathNUm - 1].distanceWaypoints.Length; i++)
						{
							points[i] = cities[cityNum - 1].cityPath[pathNUm - 1].distanceWaypoints[i];
						}
						break;
					// Any other path number, including the 0 sent from Start, leaves every path
					// object and the Timer's running state untouched.
					default:
						break;
				}
				break;
			// City 2 repeats the city 1 steps exactly, using index 1 for busStartSpwan,
			// driverSpwan and cities.
			case 2:
				bus[PlayerPrefs.GetInt("SelectedPlayer")].GetComponent<PlayerController>().pessengerComfort = 100;
				_Pessengers.position = pessengersSpwan[PlayerPrefs.GetInt("CurrentLevel") - 1].position;
				_Pessengers.rotation = pessengersSpwan[PlayerPrefs.GetInt("CurrentLevel") - 1].rotation;
				pessengerPickPoints[PlayerPrefs.GetInt("CurrentLevel") - 1].gameObject.SetActive(true);
				if (IsStart)
				{
					bus[PlayerPrefs.GetInt("SelectedPlayer")].gameObject.SetActive(true);
					bus[PlayerPrefs.GetInt("SelectedPlayer")].transform.position = busStartSpwan[cityNum - 1].position;
					bus[PlayerPrefs.GetInt("SelectedPlayer")].transform.localRotation = busStartSpwan[cityNum - 1].localRotation;
					driver.transform.position = driverSpwan[cityNum - 1].position;
					driver.transform.localRotation = driverSpwan[cityNum - 1].localRotation;
					IsStart = false;
				}
				switch (pathNUm)
				{
					case 1:
						cities[cityNum- 1].pathPointsObject[pathNUm - 1].SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].pathSprite.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].midStop1.gameObject.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].midStop2.gameObject.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].pessengerDropPoint.gameObject.SetActive(true);
						gameObject.GetComponent<Timer>().gameTime = cities[cityNum - 1].cityPath[pathNUm - 1].gameTime;
						gameObject.GetComponent<Timer>().RemainingTime = cities[cityNum - 1].cityPath[pathNUm - 1].gameTime;
						gameObject.GetComponent<Timer>().isTimeStart = true;
						for (int i = 0; i < cities[cityNum - 1].cityPath[pathNUm - 1].distanceWaypoints.Length; i++)
						{
							points[i] = cities[cityNum - 1].cityPath[pathNUm - 1].distanceWaypoints[i];
						}
						break;
					case 2:
						cities[cityNum - 1].pathPointsObject[pathNUm - 1].SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].pathSprite.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].midStop1.gameObject.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].midStop2.gameObject.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].pessengerDropPoint.gameObject.SetActive(true);
						gameObject.GetComponent<Timer>().gameTime = cities[cityNum - 1].cityPath[pathNUm - 1].gameTime;
						gameObject.GetComponent<Timer>().RemainingTime = cities[cityNum - 1].cityPath[pathNUm - 1].gameTime;
						gameObject.GetComponent<Timer>().isTimeStart = true;
						for (int i = 0; i < cities[cityNum - 1].cityPath[pathNUm - 1].distanceWaypoints.Length; i++)
						{
							points[i] = cities[cityNum - 1].cityPath[pathNUm - 1].distanceWaypoints[i];
						}
						break;
					case 3:
						cities[cityNum - 1].pathPointsObject[pathNUm - 1].SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].pathSprite.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].midStop1.gameObject.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].midStop2.gameObject.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].pessengerDropPoint.gameObject.SetActive(true);
						gameObject.GetComponent<Timer>().gameTime = cities[cityNum - 1].cityPath[pathNUm - 1].gameTime;
						gameObject.GetComponent<Timer>().RemainingTime = cities[cityNum - 1].cityPath[pathNUm - 1].gameTime;
						gameObject.GetComponent<Timer>().isTimeStart = true;
						for (int i = 0; i < cities[cityNum - 1].cityPath[pathNUm - 1].distanceWaypoints.Length; i++)
						{
							points[i] = cities[cityNum - 1].cityPath[pathNUm - 1].distanceWaypoints[i];
						}
						break;
					case 4:
						cities[cityNum - 1].pathPointsObject[pathNUm - 1].SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].pathSprite.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].midStop1.gameObject.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].midStop2.gameObject.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].pessengerDropPoint.gameObject.SetActive(true);
						gameObject.GetComponent<Timer>().gameTime = cities[cityNum - 1].cityPath[pathNUm - 1].gameTime;
						gameObject.GetComponent<Timer>().RemainingTime =cities[cityNum - 1].cityPath[pathNUm - 1].gameTime;
						gameObject.GetComponent<Timer>().isTimeStart = true;
						for (int i = 0; i < cities[cityNum - 1].cityPath[pathNUm - 1].distanceWaypoints.Length; i++)
						{
							points[i] = cities[cityNum - 1].cityPath[pathNUm - 1].distanceWaypoints[i];
						}
						break;
					default:
						break;
				}
				break;
			// City 3 repeats the same steps with index 2.
			case 3:
				bus[PlayerPrefs.GetInt("SelectedPlayer")].GetComponent<PlayerController>().pessengerComfort = 100;
				_Pessengers.position = pessengersSpwan[PlayerPrefs.GetInt("CurrentLevel") - 1].position;
				_Pessengers.rotation = pessengersSpwan[PlayerPrefs.GetInt("CurrentLevel") - 1].rotation;
				pessengerPickPoints[PlayerPrefs.GetInt("CurrentLevel") - 1].gameObject.SetActive(true);
				if (IsStart)
				{
					bus[PlayerPrefs.GetInt("SelectedPlayer")].gameObject.SetActive(true);
					bus[PlayerPrefs.GetInt("SelectedPlayer")].transform.position = busStartSpwan[cityNum - 1].position;
					bus[PlayerPrefs.GetInt("SelectedPlayer")].transform.localRotation = busStartSpwan[cityNum - 1].localRotation;
					driver.transform.position = driverSpwan[cityNum - 1].position;
					driver.transform.localRotation = driverSpwan[cityNum - 1].localRotation;
					IsStart = false;
				}
				switch (pathNUm)
				{
					case 1:
						cities[cityNum - 1].pathPointsObject[pathNUm - 1].SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].pathSprite.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].midStop1.gameObject.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].midStop2.gameObject.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].pessengerDropPoint.gameObject.SetActive(true);
						gameObject.GetComponent<Timer>().gameTime = cities[cityNum - 1].cityPath[pathNUm - 1].gameTime;
						gameObject.GetComponent<Timer>().RemainingTime = cities[cityNum - 1].cityPath[pathNUm - 1].gameTime;
						gameObject.GetComponent<Timer>().isTimeStart = true;
						for (int i = 0; i < cities[cityNum - 1].cityPath[pathNUm - 1].distanceWaypoints.Length; i++)
						{
							points[i] = cities[cityNum - 1].cityPath[pathNUm - 1].distanceWaypoints[i];
						}
						break;
					case 2:
						cities[cityNum - 1].pathPointsObject[pathNUm - 1].SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].pathSprite.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].midStop1.gameObject.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].midStop2.gameObject.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].pessengerDropPoint.gameObject.SetActive(true);
						gameObject.GetComponent<Timer>().gameTime = cities[cityNum - 1].cityPath[pathNUm - 1].gameTime;
						gameObject.GetComponent<Timer>().RemainingTime = cities[cityNum - 1].cityPath[pathNUm - 1].gameTime;
						gameObject.GetComponent<Timer>().isTimeStart = true;
						for (int i = 0; i < cities[cityNum - 1].cityPath[pathNUm - 1].distanceWaypoints.Length; i++)
						{
							points[i] = cities[cityNum - 1].cityPath[pathNUm - 1].distanceWaypoints[i];
						}
						break;
					case 3:
						cities[cityNum - 1].pathPointsObject[pathNUm - 1].SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].pathSprite.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].midStop1.gameObject.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].midStop2.gameObject.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].pessengerDropPoint.gameObject.SetActive(true);
						gameObject.GetComponent<Timer>().gameTime = cities[cityNum - 1].cityPath[pathNUm - 1].gameTime;
						gameObject.GetComponent<Timer>().RemainingTime = cities[cityNum - 1].cityPath[pathNUm - 1].gameTime;
						gameObject.GetComponent<Timer>().isTimeStart = true;
						for (int i = 0; i < cities[cityNum - 1].cityPath[pathNUm - 1].distanceWaypoints.Length; i++)
						{
							points[i] = cities[cityNum - 1].cityPath[pathNUm - 1].distanceWaypoints[i];
						}
						break;
					case 4:
						cities[cityNum - 1].pathPointsObject[pathNUm - 1].SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].pathSprite.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].midStop1.gameObject.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].midStop2.gameObject.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].pessengerDropPoint.gameObject.SetActive(true);
						gameObject.GetComponent<Timer>().gameTime = cities[cityNum - 1].cityPath[pathNUm - 1].gameTime;
						gameObject.GetComponent<Timer>().RemainingTime = cities[cityNum - 1].cityPath[pathNUm - 1].gameTime;
						gameObject.GetComponent<Timer>().isTimeStart = true;
						for (int i = 0; i < cities[cityNum - 1].cityPath[pathNUm - 1].distanceWaypoints.Length; i++)
						{
							points[i] = cities[cityNum - 1].cityPath[pathNUm - 1].distanceWaypoints[i];
						}
						break;
					default:
						break;
				}
				break;
		// City 4 is the highest city handled, so cities, busStartSpwan and driverSpwan each need
		// at least four entries.
		case 4:
				bus[PlayerPrefs.GetInt("SelectedPlayer")].GetComponent<PlayerController>().pessengerComfort = 100;
				_Pessengers.position = pessengersSpwan[PlayerPrefs.GetInt("CurrentLevel") - 1].position;
				_Pessengers.rotation = pessengersSpwan[PlayerPrefs.GetInt("CurrentLevel") - 1].rotation;
				pessengerPickPoints[PlayerPrefs.GetInt("CurrentLevel") - 1].gameObject.SetActive(true);
				if (IsStart)
				{
					bus[PlayerPrefs.GetInt("SelectedPlayer")].gameObject.SetActive(true);
					bus[PlayerPrefs.GetInt("SelectedPlayer")].transform.position = busStartSpwan[cityNum - 1].position;
					bus[PlayerPrefs.GetInt("SelectedPlayer")].transform.localRotation = busStartSpwan[cityNum - 1].localRotation;
					driver.transform.position = driverSpwan[cityNum - 1].position;
					driver.transform.localRotation = driverSpwan[cityNum - 1].localRotation;
					IsStart = false;
				}
				switch (pathNUm)
				{
					case 1:
						cities[cityNum - 1].pathPointsObject[pathNUm - 1].SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].pathSprite.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].midStop1.gameObject.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].midStop2.gameObject.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].pessengerDropPoint.gameObject.SetActive(true);
						gameObject.GetComponent<Timer>().gameTime = cities[cityNum - 1].cityPath[pathNUm - 1].gameTime;
						gameObject.GetComponent<Timer>().RemainingTime = cities[cityNum - 1].cityPath[pathNUm - 1].gameTime;
						gameObject.GetComponent<Timer>().isTimeStart = true;
						for (int i = 0; i < cities[cityNum - 1].cityPath[pathNUm - 1].distanceWaypoints.Length; i++)
						{
							points[i] = cities[cityNum - 1].cityPath[pathNUm - 1].distanceWaypoints[i];
						}
						break;
					case 2:
						cities[cityNum - 1].pathPointsObject[pathNUm - 1].SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].pathSprite.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].midStop1.gameObject.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].midStop2.gameObject.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].pessengerDropPoint.gameObject.SetActive(true);
						gameObject.GetComponent<Timer>().gameTime = cities[cityNum - 1].cityPath[pathNUm - 1].gameTime;
						gameObject.GetComponent<Timer>().RemainingTime = cities[cityNum - 1].cityPath[pathNUm - 1].gameTime;
						gameObject.GetComponent<Timer>().isTimeStart = true;
						for (int i = 0; i < cities[cityNum- 1].cityPath[pathNUm - 1].distanceWaypoints.Length; i++)
						{
							points[i] = cities[cityNum - 1].cityPath[pathNUm - 1].distanceWaypoints[i];
						}
						break;
					case 3:
						cities[cityNum - 1].pathPointsObject[pathNUm - 1].SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].pathSprite.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].midStop1.gameObject.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].midStop2.gameObject.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].pessengerDropPoint.gameObject.SetActive(true);
						gameObject.GetComponent<Timer>().gameTime = cities[cityNum - 1].cityPath[pathNUm - 1].gameTime;
						gameObject.GetComponent<Timer>().RemainingTime = cities[cityNum - 1].cityPath[pathNUm - 1].gameTime;
						gameObject.GetComponent<Timer>().isTimeStart = true;
						for (int i = 0; i < cities[cityNum - 1].cityPath[pathNUm - 1].distanceWaypoints.Length; i++)
						{
							points[i] = cities[cityNum - 1].cityPath[pathNUm - 1].distanceWaypoints[i];
						}
						break;
					case 4:
						cities[cityNum - 1].pathPointsObject[pathNUm - 1].SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].pathSprite.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].midStop1.gameObject.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].midStop2.gameObject.SetActive(true);
						cities[cityNum - 1].cityPath[pathNUm - 1].pessengerDropPoint.gameObject.SetActive(true);
						gameObject.GetComponent<Timer>().gameTime = cities[cityNum - 1].cityPath[pathNUm - 1].gameTime;
						gameObject.GetComponent<Timer>().RemainingTime = cities[cityNum - 1].cityPath[pathNUm - 1].gameTime;
						gameObject.GetComponent<Timer>().isTimeStart = true;
						for (int i = 0; i < cities[cityNum - 1].cityPath[pathNUm - 1].distanceWaypoints.Length; i++)
						{
							points[i] = cities[cityNum - 1].cityPath[pathNUm - 1].distanceWaypoints[i];
						}
						break;
					default:
						break;
				}
				break;
			// A cityNum of 0, such as from an unsaved CurrentLevel, or above 4 does nothing after
			// the timer stamp.
			default:
				break;
		}
	}
}
