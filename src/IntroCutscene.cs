/*
 * Runs a scripted click-through intro and then a point-and-click room navigation phase. Update
 * calls CheckStoryStage every frame: once the name scene is hidden, StartIntro begins stage 0, and
 * each click or touch then advances storyStage and has startIntroRoutine redraw the background,
 * portrait, speaker and typed text for the new stage. Stage 39 sets IntroDone, after which every
 * frame goes through StartInteractionPeriod and InteractorStage. Those raycast clicks and route
 * tagged colliders either to the Handle methods or to DiaManager dialogue. Room changes go through
 * the Travel coroutine, and moving backward from room 3 can load a boss fight scene depending on
 * ItemManager flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class IntroCutscene : MonoBehaviour
{
    /// <summary>
    /// Rooms for the interaction phase, indexed by curBackground; the Handle methods reach indices
    /// 1, 2, 3, 5 and 6, and Start hides them all.
    /// </summary>
    public GameObject[] InteractableBackgrounds;
    public GameObject NameScene;
    public GameObject DialogueScreen;
    public GameObject StoryScreen;
    public GameObject ScaryFace;
    public TextMeshProUGUI storyText;
    public TextMeshProUGUI diaName;
    public TextMeshProUGUI nameText;
    public Dialogue dia;

    public AudioSource sfx;
    public AudioSource music;
    public AudioClip[] songs;
    public AudioClip[] clips;


    public Image chr;
    public Image bg;
    public Sprite[] backgrounds;
    public Sprite[] characters;
    /// <summary>
    /// Current intro step; the switch in startIntroRoutine handles 0 to 9 and 27 to 39, and stage 9
    /// jumps ahead so that the next click lands on 27.
    /// </summary>
    public int storyStage = 0;
    /// <summary>
    /// Index of the room shown in the interaction phase; it is set to 1 when the intro ends, and
    /// the Handle methods update it as soon as a Travel starts rather than when it finishes.
    /// </summary>
    public int curBackground;
    public int curBack = 0;

    /// <summary>
    /// Full line that ShowDia types out; each stage overwrites it before starting ShowDia.
    /// </summary>
    public string dialogue;
    public string speakName;
    public string playerName;
    /// <summary>
    /// Speaker label that the later intro stages copy verbatim into diaName; this class never
    /// assigns it.
    /// </summary>
    public string Stupid;
    public string Nervous;

    /// <summary>
    /// Set once by StartIntro, so the intro begins only on the first frame the name scene is
    /// inactive.
    /// </summary>
    public bool startedIntro;
    /// <summary>
    /// Once true, the click handler in CheckStoryStage stops advancing stages, and every frame runs
    /// the interaction phase instead.
    /// </summary>
    public bool IntroDone;
    public bool foundCutscene;

    public bool buttonClicked;
    /// <summary>
    /// True while clicks should advance intro stages; StartIntro sets it, and stage 39 and
    /// StartInteractionPeriod clear it.
    /// </summary>
    public bool inDia;
    /// <summary>
    /// Guards StartInteractionPeriod so the starting room is activated only once, not every frame.
    /// </summary>
    public bool InteractorStarted;

    public PlayerName pn;

    public FadeCamera fc;
    public DiaManager manager;

    public Touch touch;
    public RaycastHit2D hit;


    /// <summary>
    /// Resets both images to opaque white and deactivates every interactable room; curBack steps
    /// through the array in step with the loop and ends equal to its length.
    /// </summary>
    void Start(){
        bg.GetComponent<Image>().color = Color.white;
        chr.GetComponent<Image>().color = Color.white;

        foreach (var item in InteractableBackgrounds)
        {
            InteractableBackgrounds[curBack].SetActive(false);
            curBack++;
        }
    }


    /// <summary>
    /// Hands the current dia to the first DiaManager found in the scene; every caller sets
    /// manager.startedDia first, so InteractorStage ignores clicks while that dialogue runs.
    /// </summary>
    public void TriggerDia()
    {
        FindObjectOfType<DiaManager>().StartDialogue(dia);
    }


    void Update(){

        CheckStoryStage();

    }



    /// <summary>
    /// Applies the visuals and text for the current storyStage and starts typing its line. It runs
    /// once per stage: StartIntro calls it for stage 0, and the click handler calls it after each
    /// increment. A stage without a case changes nothing.
    /// </summary>
    public void startIntroRoutine(){

        switch(storyStage){

            case 0:

                // Stage 0 starts the first music track and hides the portrait by making it clear.
                music.clip = songs[0];
                music.Play();
                sfx.PlayOneShot(clips[2], 0.5f);
                bg.GetComponent<Image>().sprite = backgrounds[0];
                chr.GetComponent<Image>().color = Color.clear;
                speakName = "Sam";
                // The text is reset to a single space before ShowDia appends letters, so each line
                // starts fresh instead of continuing the previous one.
                storyText.text = " ";
                dialogue = "Did you guys hear about the math test next week? I heard it's going to be the worst";
                diaName.text = speakName;
                StartCoroutine(ShowDia());
            break;

            case 1:

                bg.GetComponent<Image>().sprite = backgrounds[0];
                chr.GetComponent<Image>().sprite = characters[0];
                speakName = "Kai";
                storyText.text = " ";
                dialogue = "Ugh, don't remind me. I haven't even started studying yet.";
                diaName.text = speakName;
                StartCoroutine(ShowDia());

            break;

            case 2:

                bg.GetComponent<Image>().sprite = backgrounds[0];
                chr.GetComponent<Image>().color = Color.white;
                chr.GetComponent<Image>().sprite = characters[1];
                // From here on the player's typed name, copied in by PlayerName.SetName, is used
                // as a speaker.
                speakName = playerName;
                storyText.text = " ";
                dialogue = " Maybe we should form a study group. Strength in numbers, right?";
                diaName.text = speakName;
                StartCoroutine(ShowDia());

            break;

            case 3:

                bg.GetComponent<Image>().sprite = backgrounds[0];
                chr.GetComponent<Image>().color = Color.clear;
                chr.GetComponent<Image>().sprite = characters[1];
                speakName = "Kai";
                storyText.text = " ";
                dialogue = " That's not a bad idea. We could help each other out and make studying less painful.";
                diaName.text = speakName;
                StartCoroutine(ShowDia());

            break;

            case 4:

                bg.GetComponent<Image>().sprite = backgrounds[0];
                chr.GetComponent<Image>().color = Color.gray;
                chr.GetComponent<Image>().sprite = characters[1];
                speakName = "Thoughts";
                storyText.text = " ";
                dialogue = " Emi is leaning close to me, is that, a cheeky smile?";
                diaName.text = speakName;
                StartCoroutine(ShowDia());

            break;

            //emi responds
            case 5:

                chr.GetComponent<Image>().color = Color.clear;
                chr.GetComponent<Image>().sprite = characters[1];
                diaName.text = "Emi";
                storyText.text = " ";
                dialogue = "You're always full of good ideas, aren't you?";
                StartCoroutine(ShowDia());

            break;


            case 6:

                chr.GetComponent<Image>().color = Color.white;
                chr.GetComponent<Image>().sprite = characters[1];
                diaName.text = playerName;
                storyText.text = " ";
                dialogue = " Just trying to survive high school, one math test at a time.";
                StartCoroutine(ShowDia());


            break;

            case 7:

                chr.GetComponent<Image>().color = Color.clear;
                chr.GetComponent<Image>().sprite = characters[1];
                diaName.text = "Emi";
                storyText.text = " ";
                dialogue = "Well, if we're all in this together, I guess we might stand a chance";

                // Fades the music from its current volume to 0 over one second while the line
                // types. A click before that second ends stops this coroutine through
                // StopAllCoroutines, and stage 8 sets the volume to 0.2 in any case.
                StartCoroutine(FadeAudioSource.StartFade(music, 1, 0));

                StartCoroutine(ShowDia());


            break;

            case 8:

                // Stage 8 shows no dialogue: it switches to the second track at low volume, hides
                // the dialogue box, shows ScaryFace and grays the background until the next click.
                music.volume = 0.2f;
                music.clip = songs[1];
                music.Play();
                
                DialogueScreen.SetActive(false);
                ScaryFace.SetActive(true);
                bg.GetComponent<Image>().color = Color.gray;



            break;

            case 9:
                chr.GetComponent<Image>().color = Color.clear;
                chr.GetComponent<Image>().sprite = characters[1];
                diaName.text = "Sam";
                storyText.text = " ";
                dialogue = "Uh, guys, did anyone else see that?";

                // The dialogue box was hidden at stage 8, so it is shown again here.
                DialogueScreen.SetActive(true);
                StartCoroutine(ShowDia());
                // The click handler increments before calling startIntroRoutine, so setting 26
                // here makes the next click run case 27 and skip the numbers in between.
                storyStage = 26;

            break;


            case 27:
            ScaryFace.SetActive(false);

                // Restores the background color from the gray set at stage 8 and switches to
                // backgrounds[4].
                bg.color = Color.white;
                bg.sprite = backgrounds[4];

                chr.GetComponent<Image>().sprite = characters[2];
                chr.GetComponent<Image>().color = Color.white;
                diaName.text = Nervous;
                storyText.text = " ";
                // Lowercased name plus an ellipsis; stages 28 and 29 then repeat the name with a
                // period and an exclamation mark. For example, the name ALEX shows alex..., then
                // ALEX., then ALEX!.
                dialogue = playerName.ToLower() + "...";

                StartCoroutine(ShowDia());
                
                DialogueScreen.SetActive(true);

            break;

            case 28:
                diaName.text = Nervous;
                storyText.text = " ";
                dialogue = playerName + ".";
                StartCoroutine(ShowDia());


            break;

            case 29:
                diaName.text = Nervous;
                storyText.text = " ";
                dialogue = playerName + "!";
                StartCoroutine(ShowDia());

            break;

            case 30:
                chr.GetComponent<Image>().sprite = characters[1];
                diaName.text = playerName;
                storyText.text = " ";
                dialogue = "...";
                StartCoroutine(ShowDia());

            break;

            case 31:
                chr.GetComponent<Image>().sprite = characters[2];
                diaName.text = Nervous;
                storyText.text = " ";
                dialogue = playerName + " Why haven't you talked once since we met up, you seemed so excited to see us, and now you're blowing us off.";
                StartCoroutine(ShowDia());

            break;

            case 32:
                chr.GetComponent<Image>().sprite = characters[3];
                diaName.text = Stupid;
                storyText.text = " ";
                dialogue = playerName + " Hasn't spoken since we were last here.";
                StartCoroutine(ShowDia());

            break;

            case 33:
                diaName.text = Stupid;
                storyText.text = " ";
                dialogue = "It's just not their thing.";
                StartCoroutine(ShowDia());

            break;

            case 34:
                chr.GetComponent<Image>().sprite = characters[2];
                diaName.text = Nervous;
                storyText.text = " ";
                dialogue = " Oh, I'm sorry, I didn't mean-";
                StartCoroutine(ShowDia());

            break;

            case 35:
                chr.GetComponent<Image>().sprite = characters[1];
                diaName.text = playerName;
                storyText.text = " ";
                dialogue = "* waves them off *";
                StartCoroutine(ShowDia());

            break;

            case 36:
                chr.GetComponent<Image>().sprite = characters[3];
                diaName.text = Stupid;
                storyText.text = " ";
                dialogue = "Don't worry about it, just be paitent with them.";
                StartCoroutine(ShowDia());

            break;

            case 37:
                chr.GetComponent<Image>().sprite = characters[2];
                diaName.text = Nervous;
                storyText.text = " ";
                dialogue = "Okay...";
                StartCoroutine(ShowDia());

            break;

            case 38:
                diaName.text = Nervous;
                storyText.text = " ";
                dialogue = "...*Ahem* Well, let's get started, shall we?";
                StartCoroutine(ShowDia());

            break;

            case 39:
            // Ends the intro. IntroDone makes this same CheckStoryStage call, and every later one,
            // switch to StartInteractionPeriod, starting in room 1, and storyStage is reset to 0.
            DialogueScreen.SetActive(false);
            curBackground = 1;
            IntroDone = true;
            inDia = false;
            storyStage = 0;

            break;

        }
    }

    public void CheckStoryStage(){

        // Starts the intro on the first frame the name entry scene is no longer active in the
        // hierarchy.
        if(!startedIntro && !NameScene.activeInHierarchy){
            StartIntro();
        }

        // Any new touch or left mouse press counts as one advance.
        if((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) || Input.GetMouseButtonDown(0)){

            if(inDia && !IntroDone && startedIntro){
                    storyStage++;
                    // Cancels the ShowDia still typing the old line, and any running fade, so two
                    // lines never append into storyText at once.
                    StopAllCoroutines();
                    startIntroRoutine();       
            }
 
        }

        // Runs every frame after the intro, which is how InteractorStage polls for clicks.
        if(IntroDone){
            StartInteractionPeriod();
        }

    }


    /// <summary>
    /// Hides the story screen every frame and, only the first time, activates the room at
    /// curBackground, which is 1 after the intro.
    /// </summary>
    void StartInteractionPeriod(){

        StoryScreen.SetActive(false);
        inDia = false;

        if(!InteractorStarted){
            InteractableBackgrounds[curBackground].SetActive(true);
            InteractorStarted = true;
        }

        InteractorStage();
    }



    /// <summary>
    /// Fades the camera, plays a sound and starts stage 0; the startedIntro flag keeps
    /// CheckStoryStage from calling this again.
    /// </summary>
    void StartIntro(){

        if(!startedIntro){

            fc.RedoFade();
            sfx.PlayOneShot(clips[2], 0.5f);
            
            startedIntro = true;
            inDia = true;
            startIntroRoutine();


        }else{
            startIntroRoutine();
        }

    }




    /// <summary>
    /// Turns a click or touch into a point raycast at its world position and routes the hit
    /// collider by its tag. Clicks are ignored while manager.startedDia is true, so a running
    /// dialogue blocks travel. Each branch first replaces dia with the collider's Dialogue
    /// component when it has one; otherwise the last dia is kept.
    /// </summary>
    public void InteractorStage(){
         
        if(Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)){

            RaycastHit2D hit;

            // The mouse position is used while the button is held; otherwise the first touch is
            // read.
            if(Input.GetMouseButton(0)){

                // A zero direction makes this a point query that returns the collider under the
                // point, if there is one.
                hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition),Vector2.zero);

            }else{

                Touch touch = Input.GetTouch(0);

                hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touch.position),Vector2.zero);

            }

            if(hit.collider != null){

                if(!manager.startedDia){

                    switch(hit.collider.tag){

                        // Forward, Left and Right pass the collider's name, so the handlers can
                        // tell doors apart, for example Bathroom from Library.
                        case "Forward": 

                            if(hit.collider.gameObject.GetComponent<Dialogue>() != null){
                                dia = hit.collider.GetComponent<Dialogue>();
                            }

                            HandleForward(hit.collider.name);
                        break;


                        case "Backward": 
                        if(hit.collider.gameObject.GetComponent<Dialogue>() != null){
                                dia = hit.collider.GetComponent<Dialogue>();
                            }
                            HandleBackward(); 

                        break;


                        case "Left": 
                        if(hit.collider.gameObject.GetComponent<Dialogue>() != null){
                                dia = hit.collider.GetComponent<Dialogue>();
                            }
                            HandleLeft(hit.collider.name); 

                        break;



                        case "Right": 
                        
                            if(hit.collider.gameObject.GetComponent<Dialogue>() != null){
                                dia = hit.collider.GetComponent<Dialogue>();
                            }
                            HandleRight(hit.collider.name); 

                        break;


                        
                        case "Interactable": 
                        
                            if(hit.collider.gameObject.GetComponent<Dialogue>() != null){
                                dia = hit.collider.GetComponent<Dialogue>();
                            }

                            // Set before TriggerDia, so later clicks are ignored until something
                            // clears it.
                            manager.startedDia = true;
                            TriggerDia();
                        
                        break;


                    }


                        

                }
                    
                
                Debug.Log("Hit");
            }

          }

    }


    /// <summary>
    /// Forward moves from room 1 to 2, from 2 to 3 and from 3 back to 2; other rooms have no
    /// forward move. The field changes as soon as Travel starts, while the visible switch completes
    /// about 1.1 s later.
    /// </summary>
    void HandleForward(string colliderName){

        if(curBackground == 1){
            StartCoroutine(Travel(2, 1));
            curBackground = 2;
        }else if (curBackground == 2){
            StartCoroutine(Travel(3, 2));
            curBackground = 3;
        }else if (curBackground == 3){
            StartCoroutine(Travel(2, 3));
            curBackground = 2;
        }
            Debug.Log("Traveling");

    }


    /// <summary>
    /// Backward reverses the other moves: 2 to 1, 5 to 2 and 6 to 3. From room 3 it leaves the room
    /// graph instead: it loads a boss fight according to the ItemManager on the root GameLayer
    /// object, or otherwise plays the clicked collider's dialogue.
    /// </summary>
    void HandleBackward(){

            if(curBackground == 2){
                StartCoroutine(Travel(1, 2));
                curBackground = 1;
            }else if(curBackground == 3){
                Debug.Log("Traveling");

                // Ending2Items is checked first, so when both item flags are set the second boss
                // fight is loaded.
                if(transform.Find("/GameLayer").GetComponent<ItemManager>().Ending2Items){
                    LoadBossFight(2); 
                }else if(transform.Find("/GameLayer").GetComponent<ItemManager>().Ending1Items){
                    LoadBossFight(1);  
                }else{

                    manager.startedDia = true;
                    TriggerDia();
                }

                
       
            }else if (curBackground == 5){
                StartCoroutine(Travel(2, 5));
                curBackground = 2;
            }else if (curBackground == 6){
                StartCoroutine(Travel(3, 6));
                curBackground = 3;
            }

    }

    void HandleLeft(string colliderName){

        // Only room 3 has a left exit: Bathroom goes to room 6, and Library only logs.
        if(curBackground == 3){
            if(colliderName == "Bathroom"){
                StartCoroutine(Travel(6, 3));
                curBackground = 6;
            }else if(colliderName == "Library"){
                Debug.Log("Library is blocked off");
                Debug.Log("Traveling");
            }
        }
    }



    void HandleRight(string colliderName){

        if(curBackground ==2){
            
            // In room 2, Principals leads to room 5 only when hasKey is set; without the key the
            // collider's dialogue plays instead.
            if(colliderName == "Principals" && transform.Find("/GameLayer").GetComponent<ItemManager>().hasKey){
                StartCoroutine(Travel(5, 2));
                curBackground = 5;
            }else if (colliderName == "Principals" && !transform.Find("/GameLayer").GetComponent<ItemManager>().hasKey){
                
                manager.startedDia = true;
                TriggerDia();
            }

            if(colliderName == "Classroom"){
                Debug.Log("Classroom is blocked off");
                Debug.Log("Traveling");

            }
        }
    }


     /// <summary>
     /// Changes rooms over about 1.1 s: a sound, a 0.3 s wait, hiding lastBackground, a 0.5 s wait,
     /// a second sound, a 0.3 s wait, then showing the new room. Between the hide and the show no
     /// room is active. The parameter curBackground hides the field of the same name and serves
     /// only as an array index here.
     /// </summary>
     public IEnumerator Travel(int curBackground, int lastBackground)
    {
        sfx.PlayOneShot(clips[4], 0.5f);

        yield return new WaitForSeconds(0.3f);

        InteractableBackgrounds[lastBackground].SetActive(false);
        Debug.Log(lastBackground);

        yield return new WaitForSeconds(0.5f);

        sfx.PlayOneShot(clips[3], 0.5f);

        yield return new WaitForSeconds(0.3f);

        InteractableBackgrounds[curBackground].SetActive(true);
        

    }

    /// <summary>
    /// Maps endings 1 and 2 to their boss scenes by name; any other value loads nothing.
    /// </summary>
    public void LoadBossFight(int ending){

        if(ending == 1){
            SceneManager.LoadScene("BossFight1");
        }else if(ending == 2){
            SceneManager.LoadScene("BossFight2");
        }

    }



    /// <summary>
    /// Typewriter effect that appends one character of dialogue every 0.025 s, so a 40-character
    /// line takes about 1 s. It appends to whatever storyText already holds, which is why every
    /// stage resets the text first.
    /// </summary>
    IEnumerator ShowDia()
    {
        foreach(char letter in dialogue.ToCharArray())
        {
            storyText.text += letter;      
            yield return new WaitForSeconds(0.025f);
        }
    }



    public static class FadeAudioSource{

        /// <summary>
        /// Moves the volume linearly from its value at the start to targetVolume over duration
        /// seconds, one step per frame. For example, fading from 1 toward 0 over 1 s gives a volume
        /// of 0.5 at 0.5 s. Mathf.Lerp clamps t to 1, so the last frame lands exactly on the target
        /// even when currentTime overshoots. A duration of 0 leaves the volume unchanged.
        /// </summary>
        public static IEnumerator StartFade(AudioSource audioSource, float duration, float targetVolume)
    {
        float currentTime = 0;
        float start = audioSource.volume;

        while (currentTime < duration)
        {
            currentTime += Time.deltaTime;
            audioSource.volume = Mathf.Lerp(start, targetVolume, currentTime / duration);
            yield return null; // Wait until next frame to continue
        }
    }


    }

   
}
