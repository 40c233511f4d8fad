/*
 * Keeps one EventSpawner as the shared Instance. Awake finds three spawn points under the
 * "EventSpawnPosition" child and resets the event library. CreateNextEventSet instantiates the
 * event prefab at each point, gives it the library's next event and a vote sprite, and starts its
 * lerp. CourtGame and CourtPlayer reach the resulting options through myEventOption_1 to
 * myEventOption_3. Pressing Space also spawns a new set.
 */
using UnityEngine;

public class EventSpawner : MonoBehaviour
{
    public static EventSpawner Instance;

    public SO_EventLibary EventLibary;
    [SerializeField] GameObject EventBehaviourPrefab;

    GameObject EventSpawn_1;
    GameObject EventSpawn_2;
    GameObject EventSpawn_3;

    public Sprite VoteSpriteOne;
    public Sprite VoteSpriteTwo;
    public Sprite VoteSpriteThree;

    [HideInInspector] public EventBehaviour myEventOption_1;
    [HideInInspector] public EventBehaviour myEventOption_2;
    [HideInInspector] public EventBehaviour myEventOption_3;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Debug.LogWarning("ERROR MULTIPLE EVENTSPAWNERS DETECTED");
            Destroy(this);
        }

        // The child names must match exactly; if a name is missing, Find returns null and the
        // .gameObject access throws.
        Transform spawnPosition = transform.Find("EventSpawnPosition");
        EventSpawn_1 = spawnPosition.Find("SpawnPos 1").gameObject;
        EventSpawn_2 = spawnPosition.Find("SpawnPos 2").gameObject;
        EventSpawn_3 = spawnPosition.Find("SpawnPos 3").gameObject;

        EventLibary.ResetEvents();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            CreateNextEventSet();
        }
    }

    public void CreateNextEventSet()
    {
        //create 3 events
        myEventOption_1 = SpawnEvent(EventSpawn_1);
        myEventOption_1.SetVoteButton(VoteSpriteOne);
        myEventOption_1.SendMessage("BeginLerpToOffset");
        myEventOption_2 = SpawnEvent(EventSpawn_2);
        myEventOption_2.SetVoteButton(VoteSpriteTwo);
        myEventOption_2.SendMessage("BeginLerpToOffset");
        myEventOption_3 = SpawnEvent(EventSpawn_3);
        myEventOption_3.SetVoteButton(VoteSpriteThree);
        myEventOption_3.SendMessage("BeginLerpToOffset");
    }

    public EventBehaviour SpawnEvent(GameObject aEventSpawn)
    {
        // The prefab must carry an EventBehaviour, since the result of GetComponent is used
        // without a check.
        var eventTemp = Instantiate(EventBehaviourPrefab, aEventSpawn.transform.position, aEventSpawn.transform.rotation).GetComponent<EventBehaviour>();
        //set event that we are spawning
        eventTemp.SetEvent(EventLibary.GetNextEvent());
        return eventTemp;
    }
}
