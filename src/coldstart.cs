/*
 * Runs a chain of twelve switches, read in order: battery, rectifier, generator, six button
 * panels, oilpump, apu and engine. A switch counts as on when the local x angle of its _rot object
 * is below 45 and off when it is above. Turning a switch on hides its own geo object and activates
 * the next switch, and turning it off reverses that. The battery also drives a base warning sound
 * and the emission of seven materials, and the oil pump drives a second warning sound. Per-switch
 * flags make each change run once, on the frame the angle crosses.
 */
using FistVR;
using UnityEngine;

public class coldstart : MonoBehaviour
{
    /// <summary>
    /// Seven materials whose emission is cleared in Start and changed afterwards only by the
    /// battery step.
    /// </summary>
    public Material M1;
    public Material M2;
    public Material M3;
    public Material M4;
    public Material M5;
    public Material M6;
    public Material M7;
    /// <summary>
    /// Sound object that turns on when the oil pump switch goes off and turns off when it goes on.
    /// </summary>
    public GameObject warnaudio;
    /// <summary>
    /// Sound object that is on while the battery is on and off otherwise.
    /// </summary>
    public GameObject warnaudiobase;
    /// <summary>
    /// Switch objects for the steps. Each one after the battery is activated by the step before it
    /// and hidden when that step turns off.
    /// </summary>
    public GameObject battery;
    public GameObject rectifier;
    public GameObject generator;
    public GameObject buttons1;
    public GameObject buttons2;
    public GameObject buttons3;
    public GameObject buttons4;
    public GameObject buttons5;
    public GameObject buttons6;
    public GameObject oilpump;
    public GameObject apu;
    public GameObject engine;
    public GameObject enginesw;
    /// <summary>
    /// Geo objects that show while their step is off and hide while it is on.
    /// </summary>
    public GameObject batterygeo;
    public GameObject rectifiergeo;
    public GameObject generatorgeo;
    public GameObject buttons1geo;
    public GameObject buttons2geo;
    public GameObject buttons3geo;
    public GameObject buttons4geo;
    public GameObject buttons5geo;
    public GameObject buttons6geo;
    public GameObject oilpumpgeo;
    public GameObject apugeo;
    public GameObject enginegeo;
    public GameObject engineswgeo;
    /// <summary>
    /// Objects whose local x angle is read each frame as the position of each step's switch.
    /// </summary>
    public GameObject battery_rot;
    public GameObject rectifier_rot;
    public GameObject generator_rot;
    public GameObject buttons1_rot;
    public GameObject buttons2_rot;
    public GameObject buttons3_rot;
    public GameObject buttons4_rot;
    public GameObject buttons5_rot;
    public GameObject buttons6_rot;
    public GameObject oilpump_rot;
    public GameObject apu_rot;
    public GameObject engine_rot;
    /// <summary>
    /// A flag is true once its off state has been applied. Start clears them all, so a switch first
    /// seen below 45 does nothing until it has been above 45; only then can turning it down apply
    /// the on state.
    /// </summary>
    private bool battery_is45;
    private bool rectifier_is45;
    private bool generator_is45;
    private bool buttons1_is45;
    private bool buttons2_is45;
    private bool buttons3_is45;
    private bool buttons4_is45;
    private bool buttons5_is45;
    private bool buttons6_is45;
    private bool oilpump_is45;
    private bool apu_is45;
    private bool engine_is45;

    /// <summary>
    /// Start only resets state and sets no object active, so the scene setup decides which switches
    /// show before the first frame.
    /// </summary>
    private void Start()
    {
        this.battery_is45 = false;
        this.rectifier_is45 = false;
        this.generator_is45 = false;
        this.buttons1_is45 = false;
        this.buttons2_is45 = false;
        this.buttons3_is45 = false;
        this.buttons4_is45 = false;
        this.buttons5_is45 = false;
        this.buttons6_is45 = false;
        this.oilpump_is45 = false;
        this.apu_is45 = false;
        this.engine_is45 = false;
        // The panel glow starts off, matching the battery's off state, before any switch is read.
        this.M1.SetVector("_EmissionColor", new Vector4(0f, 0f, 0f, 0f));
        this.M2.SetVector("_EmissionColor", new Vector4(0f, 0f, 0f, 0f));
        this.M3.SetVector("_EmissionColor", new Vector4(0f, 0f, 0f, 0f));
        this.M4.SetVector("_EmissionColor", new Vector4(0f, 0f, 0f, 0f));
        this.M5.SetVector("_EmissionColor", new Vector4(0f, 0f, 0f, 0f));
        this.M6.SetVector("_EmissionColor", new Vector4(0f, 0f, 0f, 0f));
        this.M7.SetVector("_EmissionColor", new Vector4(0f, 0f, 0f, 0f));
    }

    /// <summary>
    /// Runs when the angle is below 45. It acts only on the frame the flag flips, which turns on
    /// the rectifier switch, the base warning sound and the panel glow.
    /// </summary>
    private void battery_under45()
    {
        if (this.battery_is45)
        {
            this.batterygeo.SetActive(false);
            this.rectifier.SetActive(true);
            this.warnaudiobase.SetActive(true);
            this.M1.SetVector("_EmissionColor", new Vector4(0.8f, 0.6f, 0.6f, 1f));
            this.M2.SetVector("_EmissionColor", new Vector4(0.8f, 0.6f, 0.6f, 1f));
            this.M3.SetVector("_EmissionColor", new Vector4(0.8f, 0.6f, 0.6f, 1f));
            this.M4.SetVector("_EmissionColor", new Vector4(0.8f, 0.6f, 0.6f, 1f));
            this.M5.SetVector("_EmissionColor", new Vector4(0.8f, 0.6f, 0.6f, 1f));
            this.M6.SetVector("_EmissionColor", new Vector4(0.8f, 0.6f, 0.6f, 1f));
            this.M7.SetVector("_EmissionColor", new Vector4(0.8f, 0.6f, 0.6f, 1f));
        }
        this.battery_is45 = false;
    }

    /// <summary>
    /// Applies the off state once. The flag starts false, so the first frame that reads an angle
    /// above 45 also gives the panel its off look at the start.
    /// </summary>
    private void battery_over45()
    {
        if (!this.battery_is45)
        {
            this.rectifier.SetActive(false);
            this.batterygeo.SetActive(true);
            this.warnaudiobase.SetActive(false);
            this.M1.SetVector("_EmissionColor", new Vector4(0f, 0f, 0f, 0f));
            this.M2.SetVector("_EmissionColor", new Vector4(0f, 0f, 0f, 0f));
            this.M3.SetVector("_EmissionColor", new Vector4(0f, 0f, 0f, 0f));
            this.M4.SetVector("_EmissionColor", new Vector4(0f, 0f, 0f, 0f));
            this.M5.SetVector("_EmissionColor", new Vector4(0f, 0f, 0f, 0f));
            this.M6.SetVector("_EmissionColor", new Vector4(0f, 0f, 0f, 0f));
            this.M7.SetVector("_EmissionColor", new Vector4(0f, 0f, 0f, 0f));
        }
        this.battery_is45 = true;
    }

    private void rectifier_under45()
    {
        if (this.rectifier_is45)
        {
            this.rectifiergeo.SetActive(false);
            this.generator.SetActive(true);
        }
        this.rectifier_is45 = false;
    }

    /// <summary>
    /// Turning a step off hides only the next switch; the generator and any later steps that are
    /// already on stay as they are, because nothing here cascades further.
    /// </summary>
    private void rectifier_over45()
    {
        if (!this.rectifier_is45)
        {
            this.generator.SetActive(false);
            this.rectifiergeo.SetActive(true);
        }
        this.rectifier_is45 = true;
    }

    /// <summary>
    /// Turning the generator on brings up the first button panel's switch, which starts the run of
    /// six panels.
    /// </summary>
    private void generator_under45()
    {
        if (this.generator_is45)
        {
            this.generatorgeo.SetActive(false);
            this.buttons1.SetActive(true);
        }
        this.generator_is45 = false;
    }

    private void generator_over45()
    {
        if (!this.generator_is45)
        {
            this.buttons1.SetActive(false);
            this.generatorgeo.SetActive(true);
        }
        this.generator_is45 = true;
    }

    /// <summary>
    /// buttons1 to buttons6 repeat the same pattern: each passes on to the next panel, and buttons6
    /// passes on to the oil pump.
    /// </summary>
    private void buttons1_under45()
    {
        if (this.buttons1_is45)
        {
            this.buttons1geo.SetActive(false);
            this.buttons2.SetActive(true);
        }
        this.buttons1_is45 = false;
    }

    private void buttons1_over45()
    {
        if (!this.buttons1_is45)
        {
            this.buttons2.SetActive(false);
            this.buttons1geo.SetActive(true);
        }
        this.buttons1_is45 = true;
    }

    private void buttons2_under45()
    {
        if (this.buttons2_is45)
        {
            this.buttons2geo.SetActive(false);
            this.buttons3.SetActive(true);
        }
        this.buttons2_is45 = false;
    }

    private void buttons2_over45()
    {
        if (!this.buttons2_is45)
        {
            this.buttons3.SetActive(false);
            this.buttons2geo.SetActive(true);
        }
        this.buttons2_is45 = true;
    }

    private void buttons3_under45()
    {
        if (this.buttons3_is45)
        {
            this.buttons3geo.SetActive(false);
            this.buttons4.SetActive(true);
        }
        this.buttons3_is45 = false;
    }

    private void buttons3_over45()
    {
        if (!this.buttons3_is45)
        {
            this.buttons4.SetActive(false);
            this.buttons3geo.SetActive(true);
        }
        this.buttons3_is45 = true;
    }

    private void buttons4_under45()
    {
        if (this.buttons4_is45)
        {
            this.buttons4geo.SetActive(false);
            this.buttons5.SetActive(true);
        }
        this.buttons4_is45 = false;
    }

    private void buttons4_over45()
    {
        if (!this.buttons4_is45)
        {
            this.buttons5.SetActive(false);
            this.buttons4geo.SetActive(true);
        }
        this.buttons4_is45 = true;
    }

    private void buttons5_under45()
    {
        if (this.buttons5_is45)
        {
            this.buttons5geo.SetActive(false);
            this.buttons6.SetActive(true);
        }
        this.buttons5_is45 = false;
    }

    private void buttons5_over45()
    {
        if (!this.buttons5_is45)
        {
            this.buttons6.SetActive(false);
            this.buttons5geo.SetActive(true);
        }
        this.buttons5_is45 = true;
    }

    private void buttons6_under45()
    {
        if (this.buttons6_is45)
        {
            this.buttons6geo.SetActive(false);
            this.oilpump.SetActive(true);
        }
        this.buttons6_is45 = false;
    }

    private void buttons6_over45()
    {
        if (!this.buttons6_is45)
        {
            // Hiding the oil pump switch does not change warnaudio; only the oil pump's own flag
            // decides that.
            this.oilpump.SetActive(false);
            this.buttons6geo.SetActive(true);
        }
        this.buttons6_is45 = true;
    }

    /// <summary>
    /// Turning the oil pump on silences the second warning and brings up the apu switch. Start does
    /// not touch warnaudio, so it stays as the scene set it until this switch is first seen above
    /// 45, which turns it on.
    /// </summary>
    private void oilpump_under45()
    {
        if (this.oilpump_is45)
        {
            this.oilpumpgeo.SetActive(false);
            this.apu.SetActive(true);
            this.warnaudio.SetActive(false);
        }
        this.oilpump_is45 = false;
    }

    /// <summary>
    /// Turning the oil pump off hides the apu switch and sounds the warning. Because the flag
    /// starts false, this runs on the first frame the switch reads above 45.
    /// </summary>
    private void oilpump_over45()
    {
        if (!this.oilpump_is45)
        {
            this.apu.SetActive(false);
            this.oilpumpgeo.SetActive(true);
            this.warnaudio.SetActive(true);
        }
        this.oilpump_is45 = true;
    }

    /// <summary>
    /// Turning the apu on brings up the engine switch, whose own step is the last one read from a
    /// _rot object.
    /// </summary>
    private void apu_under45()
    {
        if (this.apu_is45)
        {
            this.apugeo.SetActive(false);
            this.engine.SetActive(true);
        }
        this.apu_is45 = false;
    }

    private void apu_over45()
    {
        if (!this.apu_is45)
        {
            this.engine.SetActive(false);
            this.apugeo.SetActive(true);
        }
        this.apu_is45 = true;
    }

    private void engine_under45()
    {
        if (this.engine_is45)
        {
            this.enginegeo.SetActive(false);
            this.enginesw.SetActive(true);
        }
        this.engine_is45 = false;
    }

    private void engine_over45()
    {
        if (!this.engine_is45)
        {
            this.enginesw.SetActive(false);
            this.enginegeo.SetActive(true);
        }
        this.engine_is45 = true;
    }

    /// <summary>
    /// Every switch is checked each frame, in chain order. localEulerAngles returns values from 0
    /// to 360, so tilting a switch below zero reads near 360 and counts as off. An angle of exactly
    /// 45 runs neither branch and keeps the last state.
    /// </summary>
    private void Update()
    {
        // Example: battery_rot moves from 60 to 30. At 60, battery_over45 finds the flag false, so
        // it hides the rectifier switch, shows batterygeo, clears the glow and sets the flag. At
        // 30, battery_under45 finds the flag true, so it hides batterygeo, shows the rectifier
        // switch, starts warnaudiobase, lights the glow and clears the flag. Later frames at 30 do
        // nothing.
        if (this.battery_rot.transform.localEulerAngles.x < 45f)
        {
            this.battery_under45();
        }
        if (this.battery_rot.transform.localEulerAngles.x > 45f)
        {
            this.battery_over45();
        }
        if (this.rectifier_rot.transform.localEulerAngles.x < 45f)
        {
            this.rectifier_under45();
        }
        if (this.rectifier_rot.transform.localEulerAngles.x > 45f)
        {
            this.rectifier_over45();
        }
        if (this.generator_rot.transform.localEulerAngles.x < 45f)
        {
            this.generator_under45();
        }
        if (this.generator_rot.transform.localEulerAngles.x > 45f)
        {
            this.generator_over45();
        }
        if (this.buttons1_rot.transform.localEulerAngles.x < 45f)
        {
            this.buttons1_under45();
        }
        if (this.buttons1_rot.transform.localEulerAngles.x > 45f)
        {
            this.buttons1_over45();
        }
        if (this.buttons2_rot.transform.localEulerAngles.x < 45f)
        {
            this.buttons2_under45();
        }
        if (this.buttons2_rot.transform.localEulerAngles.x > 45f)
        {
            this.buttons2_over45();
        }
        if (this.buttons3_rot.transform.localEulerAngles.x < 45f)
        {
            this.buttons3_under45();
        }
        if (this.buttons3_rot.transform.localEulerAngles.x > 45f)
        {
            this.buttons3_over45();
        }
        if (this.buttons4_rot.transform.localEulerAngles.x < 45f)
        {
            this.buttons4_under45();
        }
        if (this.buttons4_rot.transform.localEulerAngles.x > 45f)
        {
            this.buttons4_over45();
        }
        if (this.buttons5_rot.transform.localEulerAngles.x < 45f)
        {
            this.buttons5_under45();
        }
        if (this.buttons5_rot.transform.localEulerAngles.x > 45f)
        {
            this.buttons5_over45();
        }
        if (this.buttons6_rot.transform.localEulerAngles.x < 45f)
        {
            this.buttons6_under45();
        }
        if (this.buttons6_rot.transform.localEulerAngles.x > 45f)
        {
            this.buttons6_over45();
        }
        if (this.oilpump_rot.transform.localEulerAngles.x < 45f)
        {
            this.oilpump_under45();
        }
        if (this.oilpump_rot.transform.localEulerAngles.x > 45f)
        {
            this.oilpump_over45();
        }
        if (this.apu_rot.transform.localEulerAngles.x < 45f)
        {
            this.apu_under45();
        }
        if (this.apu_rot.transform.localEulerAngles.x > 45f)
        {
            this.apu_over45();
        }
        if (this.engine_rot.transform.localEulerAngles.x < 45f)
        {
            this.engine_under45();
        }
        if (this.engine_rot.transform.localEulerAngles.x > 45f)
        {
            this.engine_over45();
        }
    }
}
