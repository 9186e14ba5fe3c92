using System;
using UnityEngine;

public class Rules : MonoBehaviour
{
    public int howMuchIsNeededToWin;
    public float extractionRate;
    public GUITexture winScreen;
    public Texture[] winScreens;                //lista winningscreens
    enum gameState
    {
        playing, won, countIn
    }
    gameState currentState;

    private float timeLeftClock;
    public float timeOfMatch;

    public float maxTimeBetweenFlowersSpawn;
    public float minTimeBetweenFlowerSpawn;
    private float clockBetweenFlowerSpawn;

    public float distanceFromCentreMax;
    private float distanceFromCentreToSpawnAt;

    private float angleToSpawnFlowerAt;

    public float heightToSpawnFlowerAt;
    
    private Vector3 whereToSpawnFlower;

    public GameObject[] flowerPrefab;

    public int maxFlowersOnScreen;
    private int flowersOnScreen;

    private float spawnIncreaser;                       //hur snabbt spawnintervallen minskar
    public float spawnIncreaserIncreaser;               //Hur snabbt den ökar

    public GameObject timerText;                        //texten som visar klockan
    private string timerString;                         //hur texten ska se ut

    public AudioSource musicSource;                     //källan som musiken spelas upp från
    public AudioClip lastTenSecondsMusic;
    public AudioClip victoryMusic;
    public AudioClip intenseMusic;
    public AudioClip countIn;
    public AudioClip normalMusic;

    public BeeperScript beeper;

    private int[] playerScores;                         //Lista med pollenMÄNGDER för varje hive

    public float countInTime;                           //Nedräkningens längd
    private float countInClock;                         //klocka för hur länge countIn ska pågå

    public ControllerSetter controller;                 //satter input

    public int startPlayingEndMusicWhenSomeoneScoresThis;       //slutmusiken börjar spelas när någon har x pollen

    public string[] startStrings;                       //Knapparna som ska tryckas på för att starta igen.

    public GameObject[] maxScores;                      //Vad för poäng man kan få som mest
    public GameObject[] currentScores;                  //Vad för poäng som spelarna har

    // Use this for initialization
    void Start()
    {
        // Three hives are assumed, and maxScores and currentScores need at least as many entries
        // as are looped over.
        playerScores = new int[3];

        timeLeftClock = timeOfMatch;

        currentState = gameState.countIn;

        clockBetweenFlowerSpawn = UnityEngine.Random.Range(minTimeBetweenFlowerSpawn, maxTimeBetweenFlowersSpawn);

        spawnIncreaser = 1;

        musicSource.clip = countIn;

        musicSource.Play();

        countInClock = countInTime;

        for(int i = 0; i < maxScores.Length; i++)
        {
            maxScores[i].guiText.text = howMuchIsNeededToWin + string.Empty;        //sätter maxpoängen för HivarnaS
            currentScores[i].guiText.text = "0";
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Any clip that finishes, the count-in included, starts over with a beep, so each track
        // loops until another clip replaces it.
        if (!musicSource.isPlaying)       //Spela baktrack igen.
        {
            beeper.Beep();
            musicSource.Play();                         //Axeptera en musik bit
        }

        if (currentState == gameState.won)
        {
            // With three or more start buttons the first three are checked, otherwise the first
            // two, so startStrings must hold at least two names.
            if (startStrings.Length > 2)
            {
                if(Input.GetButtonDown(startStrings[0]) || Input.GetButtonDown(startStrings[1]) || Input.GetButtonDown(startStrings[2]))
                {
                    Application.LoadLevel(0);                       //Axeptera tryckning av knapp för att starta om 
                }
            }
            else if (Input.GetButtonDown(startStrings[0]) || Input.GetButtonDown(startStrings[1]))
            {
                Application.LoadLevel(0);                       //Axeptera tryckning av knapp för att starta om 
            }
            timerString = "0:00";
            timerText.guiText.text = timerString;
        }
        else if (currentState == gameState.playing)
        {
            timeLeftClock -= Time.deltaTime;        //Minska nedräknings klockan

            // The spawn clock runs faster as spawnIncreaser grows, so gaps between flowers shrink
            // over the match. Example: at a factor of 2, a 4 second draw runs out after 2 seconds.
            clockBetweenFlowerSpawn -= Time.deltaTime * spawnIncreaser;       //Drar ner på intervallena mellan blommorna

            spawnIncreaser += spawnIncreaserIncreaser * Time.deltaTime;       //Får intervallenen mellan blommorna att göra snabbare mellan spawns

            // At the flower cap the clock stays at or below zero, so a flower spawns on the first
            // frame a slot frees up.
            if (clockBetweenFlowerSpawn <= 0 && flowersOnScreen < maxFlowersOnScreen)               //Spawnar blommor
            {
                clockBetweenFlowerSpawn = UnityEngine.Random.Range(minTimeBetweenFlowerSpawn, maxTimeBetweenFlowersSpawn);

                // The radius is drawn uniformly, so flowers cluster closer to the centre than an
                // even spread over the disc would.
                distanceFromCentreToSpawnAt = UnityEngine.Random.Range(0, distanceFromCentreMax);

                angleToSpawnFlowerAt = UnityEngine.Random.Range(0, Mathf.PI * 2);

                whereToSpawnFlower.x = Mathf.Cos(angleToSpawnFlowerAt) * distanceFromCentreToSpawnAt;
                whereToSpawnFlower.z = Mathf.Sin(angleToSpawnFlowerAt) * distanceFromCentreToSpawnAt;
                whereToSpawnFlower.y = heightToSpawnFlowerAt;
                
                
                GameObject flowerBuffer = Instantiate(flowerPrefab[UnityEngine.Random.Range(0,flowerPrefab.Length)], whereToSpawnFlower, Quaternion.identity) as GameObject;          //Spawnar blommor på slumpade plattser

                flowerBuffer.transform.Rotate(0, UnityEngine.Random.Range(0f, 360f), 0);
                // Flowers report their removal through OneDeadFlower, which keeps this count in
                // step with the cap.
                flowersOnScreen++;
            }

            // The clip check makes the switch happen once, and it replaces both the normal and the
            // intense track.
            if(timeLeftClock <= 10 && musicSource.clip != lastTenSecondsMusic)          //sätter bakgrunds musik beroende på hur långt ifrån spelets slut
            {
                musicSource.clip = lastTenSecondsMusic;
                musicSource.Play();
                beeper.Beep();
            }

            if (timeLeftClock <= 0)
            {
                // Winner only acts while playing, so the state changes to won here and this branch
                // does not run again.
                Winner(EndGame());                        //Anger en vinnare, eller oavgjort
                timeLeftClock = 0;
            }

            // Formatted after the time-out sets the clock to 0, so the last frame shows 0:00.
            // The seconds part is zero-padded below ten. Example: 65.4 seconds shows as 1:05.
            if (Mathf.Floor(timeLeftClock % 60) >= 10)  //Presenterar nedräkningen
            {
                timerString = Mathf.Floor(timeLeftClock / 60) + ":" + Mathf.Floor(timeLeftClock % 60);
            }
            else
                timerString = Mathf.Floor(timeLeftClock / 60) + ":0" + Mathf.Floor(timeLeftClock % 60);

            timerText.guiText.text = timerString;
        }
        else if(currentState == gameState.countIn)
        {
            countInClock -= Time.deltaTime;                     //minskar på nedräkningen

            // Ceil shows the count-in as whole seconds counting down, with 3 shown until 2 seconds
            // remain.
            timerText.guiText.text = string.Empty + Mathf.Ceil(countInClock);         //Ger nedräkningen ett värde att presentera

            if(countInClock <= 0)                               //När countin tiden är slut
            {
                currentState = gameState.playing;
                musicSource.clip = normalMusic;                  //Sättet för hur baktrackerna i början ska spelas upp
                musicSource.Play();
                // Input is enabled only after the count-in, so no one can score before the clock
                // starts.
                controller.StartPlaying();
            }
        }
    }
    
    /// <summary>
    /// Returns the index of the hive with the highest pollen, or 3 for a tie, which Winner uses as
    /// an index into winScreens, so that array needs a fourth entry for the tie screen.
    /// </summary>
    int EndGame()
    {
        int bestHive;                                           //Temp vilken hive som just nu är bäst
        bool tie;                                               //Kollar om det är likabra hivar

        tie = false;

        bestHive = 0;                                           //Nolställer varje gång denna metoden kallas

        for (int j = 0; j < playerScores.Length; j++)           //Kollar vilket hive som har mest poäng
        {
            for(int i = 0; i < playerScores.Length; i++)
            {
                // A hive that beats some other hive and beats the current best takes the lead
                // and clears any tie; one that only equals the best sets the tie flag below.
                if (playerScores[j] > playerScores[i] && playerScores[j] > playerScores[bestHive])
                {
                    bestHive = j;
                    tie = false;
                }
                else if (playerScores[j] == playerScores[i] && playerScores[j] >= playerScores[bestHive] && j != i && j != bestHive)
                {
                    bestHive = j;

                    tie = true;
                };
            }
        }

        if (tie)                                                //Axeptera olika utslag när någon vinner eller om de bara dör xD
        {
            return 3;
        }
        else
            return bestHive;

    }


    public void OneDeadFlower()
    {
        flowersOnScreen--;
    }

    /// <summary>
    /// The score passed in replaces the hive's total instead of adding to it. hiveId must be 0 to 2
    /// to fit playerScores.
    /// </summary>
    public void SendScores(int s, int hiveId)
    {

        currentScores[hiveId].guiText.text = "" + s;
        playerScores[hiveId] = s;

        // The intense track starts only if the last-ten-seconds track has not, only once, and only
        // with at least 20 seconds left.
        if(s >= startPlayingEndMusicWhenSomeoneScoresThis && musicSource.clip != lastTenSecondsMusic && musicSource.clip != intenseMusic && timeLeftClock >= 20)
        {
            musicSource.clip = intenseMusic;
            musicSource.Play();
            beeper.Beep();
        }
    }

    public void Winner(int winnerId)
    {
        // This check stops a second call from setting the win screen or restarting the victory
        // music again.
        if (currentState == gameState.playing)              //Kollar om spelet inte redan har en vinnare
        { 
            winScreen.texture = winScreens[winnerId];
            winScreen.enabled = true;
            currentState = gameState.won;
            musicSource.clip = victoryMusic;
            musicSource.Play();
        }
    }
}
