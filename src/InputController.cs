/*
 * Handles on-screen buttons. Each instance is one button whose role is whichever public flag is
 * set in the Inspector. The UI event system calls OnPress with true on press and false on release;
 * it checks the flags in a fixed order and acts on the first set. Actions go through main, its
 * bike controller and vehicle, or reload the LoadGameplay scene. Static *Pressed flags record held
 * driving buttons across all instances, and FixedUpdate keeps easing steering while a steer button
 * is held.
 */
using UnityEngine;

public class InputController : MonoBehaviour {

  public MainGameplay main;

  public bool accelerate;
  public bool brake;
  public bool steer_left;
  public bool steer_right;  

  public bool camera;
  public bool pause;
  public bool gear;
  public bool blink_left;
  public bool blink_right;
  public bool lights_switch;
  public bool seatbelt;
  public bool gear_up;
  public bool gear_down;
  public bool cruise_control;

  bool goLeft = false;
  bool goRight = false;

  bool returnToNull = false;

  public Transform switcher;

  /// <summary>
  /// Sentinels 1000 and 1001 mean no finger holds the left or right steer button; otherwise they
  /// store the pressing touch ID.
  /// </summary>
  int tId = 1000;
  int tId2 = 1001;

  int gearBox = 1;

  
  public bool pause_btn_resume;
  public bool pause_btn_restart;
  public bool pause_btn_mainmenu;

  public bool wf_btn_nextlevel;

  public bool tut_skip;
  public bool tut_next;

  public bool close_exam;

  public bool share_fb;
  public bool share_g;

  public bool close_challange;

  public static bool gasPressed = false;

  public static bool brakePressed = false;
  public static bool leftPressed = false;
  public static bool rightPressed = false;
  public static bool sWheelPressed = false;
  public static bool gearPressed = false;
  public static bool blinkerPressed = false;
  public static bool seatbeltPressed = false;
  
  int direction = 0;

  public Transform gear_knob;

   int direction_manual = 0;
   
   int returning = 0;
    


  void OnPress(bool isDown)
  {
    if (accelerate)
    {

        if (isDown)
        {
            // Full throttle while held; release sets gas back to 0.
            main.bikeController.gas = 1f;
            main.CheckLightsIfNight();
            if (!main.bikeController.first_touch)
            {
                main.bikeController.first_touch = true;
            }
            gasPressed = true;
        }
        else
        {
            main.bikeController.gas = 0f;
            gasPressed = false;
        }
 

    }

    else if (brake)
    {
        if (isDown)
        {
            // Cancels cruise control before setting gas to -1 and turning on the stop lamps.
            if (main.bikeController.cruise)
            {
                main.bikeController.CruiseSwitch(false);
            }
            main.bikeController.gas = -1f;
            main.vehicle.StopLights(true);
            if (!main.bikeController.first_touch){
              main.bikeController.first_touch = true;
            }
            brakePressed = true;
        }
        else
        {
            main.bikeController.gas = 0f;
            main.vehicle.StopLights(false);
            brakePressed = false;
        }

    }

    else if (steer_left)
    {
      // The first press records its finger; other fingers' events are then ignored until that
      // finger releases, so a second touch can't cancel steering.
      if(tId == 1000){
        tId = UICamera.currentTouchID;
      }
      if(tId == UICamera.currentTouchID){
        if (isDown)
        {
            goLeft = true;
                  leftPressed = true;
        }
        else
        {
          tId = 1000;
          goLeft = false;
                  leftPressed = false;
          // Release zeroes steering at once, while pressing eases it through FixedUpdate.
          main.bikeController.steering = 0;
        }
          
      }
        

    }

    else if (steer_right)
    {
      if(tId2 == 1001){
        tId2 = UICamera.currentTouchID;
      }
      if(tId2 == UICamera.currentTouchID){

        if (isDown)
        {
            goRight = true;
                   rightPressed = true;
        }
        else
        {
          tId2 = 1001;
            goRight = false;
                   rightPressed = false;
          main.bikeController.steering = 0;
        }
          
      }
        
    }

    else if(gear_up){
        if (isDown)
        {

            direction_manual = 1;
            gearPressed = true;
        }
        else
        {
            gearPressed = false;
        }
    }

    else if(gear_down){
      if (isDown)
      {
        direction_manual = -1;
              gearPressed = true;
            
      }
          else
          {
          gearPressed = false;
          }
    }

    else if (pause)
    {
      if (isDown)
      {       
        
                      main.Pause(true);                  
      }
    }

      else if(camera){
          if (isDown)
          {
                      main.main_camera.Next();                  
          }
      }

      else if(blink_left){
        if (isDown)
        {
                    main.TurnSignals(-1);
                    blinkerPressed = true;
        }
          else{
          blinkerPressed = false;
          }
      }

      else if(blink_right){
        if (isDown)
        {
                    main.TurnSignals(1);
                    blinkerPressed = true;
        }
          else{
          blinkerPressed = false;
          }
      }


      else if(lights_switch){
        if (isDown)
        {
          // Reads the mode code: 0, 1 and 2 turn the switcher to 45, 0 and -45 degrees; any other
          // code leaves it unchanged.
          int cod = main.vehicle.HeadlightSwitch();

                        if(cod == 0)
                        {
                            
                            switcher.localEulerAngles = new Vector3(0,0,45);
                        }

            if(cod == 1)
            {
              switcher.localEulerAngles = new Vector3(0,0,0);
            }          

            if(cod == 2)
            {
              switcher.localEulerAngles = new Vector3(0,0,-45);
            }

        }
      }      

            

            else if (pause_btn_resume)
            {
                // This and the restart, main-menu, next-level, skip and exam branches have no
                // isDown check, so they run on release as well as on press.
                main.Pause(false);
            }

            

            else if (pause_btn_restart)
            {
                // Restart and main menu both load LoadGameplay and differ only in Level.loadGame,
                // 1 here and 0 below.
                Level.loadGame = 1;

                // Time.timeScale survives scene loads, so it is reset to 1 before loading.
                Time.timeScale = 1;

      Application.LoadLevel("LoadGameplay");
            }

            else if (pause_btn_mainmenu)
            {
                Level.loadGame = 0;

                Time.timeScale = 1;

      Application.LoadLevel("LoadGameplay");
            }



            else if (wf_btn_nextlevel)
            {
                Level.loadGame = 1;

                // Advances the level index before reloading, so level 3 becomes 4.
                Level.level += 1;
        Application.LoadLevel("LoadGameplay");
            }

            else if(tut_next && isDown)
            {
                main.NextTutorial();
            }

            else if(tut_skip)
            {
                main.CloseTutorial();
            }

            else if(close_exam)
            {
                main.CloseExam();
            }

            else if(share_fb && isDown)
            {
                // Adds 500 to the total XP only while main.plus_500 is false; the same check
                // guards the other share button.
                if(!main.plus_500)
                {
                    main.Plus500();
                    Level.SetTotalXp(Level.GetTotalXp()+500);
                }
                FacebookSNS.Instance().PostStoryWithFeedDialog(string.Empty, "Motorcycle Driving School", "Free Download", "Beat my score on Motorcycle Driving School", "https://play.google.com/store/apps/details?id=com.selvonex.motodriving", "http://www.selvonex.com/wp-content/uploads/2014/08/icon_144.png", string.Empty);
            }

            else if(share_g && isDown)
            {
                if(!main.plus_500)
                {
                    main.Plus500();
                    Level.SetTotalXp(Level.GetTotalXp()+500);
                }
        Application.OpenURL("https://plus.google.com/share?url=https://play.google.com/store/apps/details?id=com.selvonex.motodriving");
            }

            else if(cruise_control)
            {
                if(isDown)
                {
                    // Each press flips cruise control; braking also switches it off.
                    if(main.bikeController.cruise)
                    {
                        main.bikeController.CruiseSwitch(false);
                    }
                    else
                    {
                        main.bikeController.CruiseSwitch(true);
                    }
                }
            }

  }

  /// <summary>
  /// Inside FixedUpdate, Time.deltaTime is the fixed step. With the default 0.02 s, each step
  /// closes 4% of the gap, so steering goes from 0 to -0.04, then about -0.078.
  /// </summary>
  void FixedUpdate(){
    if(goLeft){
      main.bikeController.steering = (Mathf.Lerp(main.bikeController.steering,-1,Time.deltaTime*2));
    }

    if(goRight){
      main.bikeController.steering = (Mathf.Lerp(main.bikeController.steering,1,Time.deltaTime*2));
    }
  }


    /// <summary>
    /// Static flags outlive scene loads and button objects; this clears every one so no held state
    /// lingers.
    /// </summary>
    public static void RestartPressed(){
        gasPressed = false;

        brakePressed = false;
        leftPressed = false;
        rightPressed = false;
        sWheelPressed = false;
        gearPressed = false;
        blinkerPressed = false;
        seatbeltPressed = false;
    }

    /// <summary>
    /// True while any driving button is held; the interior camera checks it to skip touch rotation.
    /// </summary>
    public static bool CheckSomethingPressed(){
        if(gasPressed)
            return true;

        if(brakePressed)
            return true;

        if(leftPressed)
            return true;

        if(rightPressed)
            return true;

        if(sWheelPressed)
            return true;

        if(gearPressed)
            return true;

        if(blinkerPressed)
            return true;

        if(seatbeltPressed)
            return true;

        return false;
    }

}
