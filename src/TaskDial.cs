using System;
using System.Collections.Generic;
using RALNOFEN.Mathematics;
using UnityEngine;

public class TaskDial : MonoBehaviour
{
    //=====================================================================//
    //====================  UI REFERENCES  ================================//
    //=====================================================================//

    [Header("UI References")]
    [SerializeField] RectTransform mainRotationBody;
    [SerializeField] RectTransform counterRotationBody;
    [SerializeField] RectTransform bodyLineContainer;
    [SerializeField] DialKnob dialKnob;

    [Header("Prefabs")]
    [SerializeField] GameObject bodyLinePrefab;
    readonly List<RectTransform> bodyLines = new(LINE_COUNT);
    const int LINE_COUNT = 16;
    double dialDim;

    //=====================================================================//
    //======================  CORE DATA  ==================================//
    //=====================================================================//
    
    bool maskBounds;
    double zeroAngle; // this is the angle for the center pip

    /// <summary>
    /// This is the max angle we can be at AFTER any masking, and takes into
    /// account the step range.
    /// </summary>
    double maxAngle;

    /// <summary>
    /// It is used to know how to convert from step to angle and visa versa.
    /// </summary>
    int stepRange;

    /// <summary>
    /// Angle per full step. This takes into account any offsets like degrees
    /// per step or number of rotations per step.
    /// </summary>
    double anglePerStep;

    const double MAX_ROTATION_SPEED = 100;
    const double MAX_ROTATION_SPEED_TIME = 2;

    //=====================================================================//
    //=====================  DIAL CONTROL  ================================//
    //=====================================================================//

    enum DialButton
    {
        Right, Left, MAX
    }
    readonly bool[] buttonStates = new bool[(int) DialButton.MAX];
    
    enum DialState
    {
        Stationary, RotatingRight, RotatingLeft, Dragging, MAX
    }
    DialState dialState;
    /// <summary>
    /// Independent of output state. Since there are masks involved, I needed
    /// a way to keep the value of the current angle as it is spun past what
    /// the end result should be.
    /// </summary>
    double currentAngle;
    
    // This is used to determine if the snap rotation should be applied on
    // release. If this is false when the release for the hold was called,
    // the snap is not done.
    bool cleanRotation;
    
    int startRotationStep = -1;
    double startRotationAngle;
    double startRotationTime;
    
    //=====================================================================//
    //=====================  INITIALIZATION  ==============================//
    //=====================================================================//

    void Start()
    {
        // RotateTo writes to every entry of this list and scales by dialDim, so Initialize must
        // not run before Start.
        for (int i = 0; i < LINE_COUNT; i++)
            bodyLines.Add(Instantiate(bodyLinePrefab, bodyLineContainer)
                .GetComponent<RectTransform>());

        dialDim = mainRotationBody.rect.size.x;
    }
    
    //=====================================================================//
    //=======================  MAIN LOOP  =================================//
    //=====================================================================//

    void Update()
    {
        switch (dialState)
        {
            case DialState.Dragging:
                RotateTo(currentAngle + dialKnob.GetDeltaAngle());
                break;
            case DialState.RotatingRight:
                // Multiplying by Time.deltaTime makes the SmoothStep result a rate per second, so
                // hold speed does not depend on frame rate. The last argument is the hold time as
                // a fraction of MAX_ROTATION_SPEED_TIME.
                RotateTo(currentAngle + (Time.deltaTime * GeneralMath.SmoothStep(10, MAX_ROTATION_SPEED, (Time.time - startRotationTime) / MAX_ROTATION_SPEED_TIME)));
                break;
            case DialState.RotatingLeft:
                RotateTo(currentAngle - (Time.deltaTime * GeneralMath.SmoothStep(10, MAX_ROTATION_SPEED, (Time.time - startRotationTime) / MAX_ROTATION_SPEED_TIME)));
                break;
            case DialState.Stationary:
                break;
            default:
                throw new Exception($"Unsupported DialState: {dialState}");
        }
    }

    //=====================================================================//
    //============  INTERFACE FUNCTIONS  ==================================//
    //=====================================================================//
    
    public void Initialize(bool maskBounds, int stepRange, int initialStep, double rotationsPerStep)
    {
        // Random on-screen offset, so step 0 does not sit at the same orientation every time the
        // dial is set up.
        zeroAngle = UnityEngine.Random.Range(0f, 360);
        
        // set the current angle to whatever if specified by the initial step.
        currentAngle = (double)initialStep * 360 * rotationsPerStep;
        
        this.maskBounds = maskBounds;
        this.stepRange = stepRange;
        anglePerStep = 360 * rotationsPerStep;

        // If we are masking, we need to remap the max angle to double through
        // the angle travel to smooth it out.
        if (maskBounds) maxAngle = ((2 * stepRange) - 2) * 360 * rotationsPerStep;
        else maxAngle = stepRange * 360 * rotationsPerStep;
        
        // maxAngle must already be set here, because the unmasked clamp in RotateTo uses it.
        RotateTo(currentAngle);

        // Clear held buttons so a press left over from an earlier round can't start a spin.
        for (int i = 0; i < (int) DialButton.MAX; i++) buttonStates[i] = false;

        dialKnob.Initialize(this);
        dialState = DialState.Stationary;
    }

    public void RotateRightCallback(bool depressed)
    {
        RotateCallback(DialButton.Right, depressed);
    }

    public void RotateLeftCallback(bool depressed)
    {
        RotateCallback(DialButton.Left, depressed);
    }

    void RotateCallback(DialButton button, bool depressed)
    {
        buttonStates[(int) button] = depressed;

        if (dialState == DialState.Dragging)
        {
            // Any button change during a drag spoils the hold, so no step snap follows.
            cleanRotation = false;
        }
        // Here we are just released from a button press. We should determine
        // what we are doing based on the hold.
        else if (buttonStates[(int) DialButton.Right] == false && buttonStates[(int) DialButton.Left] == false)
        {
            // If the spin was released before it reached the next step, spin
            // it one full step.
            if (cleanRotation && Math.Abs(currentAngle - startRotationAngle) < anglePerStep && GetCurrentStep() == startRotationStep)
            {
                // A tap shorter than one step still moves a full step in its direction. Example:
                // with anglePerStep 90, a release 30 degrees past the start with the step
                // unchanged leaves the dial 120 degrees from its start.
                switch (dialState)
                {
                    case DialState.RotatingRight:
                        RotateTo(currentAngle + anglePerStep);
                        break;
                    case DialState.RotatingLeft:
                        RotateTo(currentAngle - anglePerStep);
                        break;
                    case DialState.Stationary:
                        Debug.Log("Rotate callback called while already stationary");
                        break;
                    case DialState.Dragging:
                    default:
                        throw new Exception($"Unsupported DialState: {dialState}");
                }
            }

            dialState = DialState.Stationary;
        }
        // Double hold. Nothing will happen and we should stop all spinning.
        else if (buttonStates[(int) DialButton.Right] == buttonStates[(int) DialButton.Left])
        {
            // Both buttons held cancel each other; clearing cleanRotation keeps the later release
            // from snapping.
            dialState = DialState.Stationary;
            cleanRotation = false;
        }
        // Else, we are starting to rotate. If we are already rotating and the
        // callback was confused, just don't do anything.
        else
        {
            DialState newState = buttonStates[(int) DialButton.Left]
                ? DialState.RotatingLeft
                : DialState.RotatingRight;

            // A repeated press for the direction already spinning keeps the original start time,
            // so the speed ramp does not restart.
            if (newState != dialState)
            {
                startRotationStep = GetCurrentStep();
                startRotationAngle = currentAngle;
                dialState = newState;
                startRotationTime = Time.time;
                cleanRotation = true;
            }
        }
    }
    
    public void RotateTo(double angle)
    {
        // With masking the angle is never clamped and may run past maxAngle or below zero;
        // GetCurrentStep wraps it.
        currentAngle = angle;
        
        // don't clamp it if we are masking, since the rotation has to go all
        // the way around.
        if (!maskBounds) currentAngle = GeneralMath.Clamp(currentAngle, 0, maxAngle);
        
        // move the rotation
        mainRotationBody.localEulerAngles = (-(float) currentAngle + (float) zeroAngle) * Vector3.forward;
        counterRotationBody.localEulerAngles = ((float) currentAngle - (float) zeroAngle) * Vector3.forward;
        
        
        
        // move the radial lines
        // theta is the angle of the dial
        var theta = (((-currentAngle + zeroAngle) % 360) + 360) % 360;
        
        // The C# remainder keeps the dividend's sign, so theta was folded into [0, 360). Example:
        // -30 % 360 is -30, plus 360 gives 330. The 16 lines are 360 / 32 = 11.25 degrees apart
        // and cover half a circle.
        var radialBarsSpace = 360f / (2 * LINE_COUNT);

        // This offset stays within [0, 11.25), so the lines slide by less than one spacing as the
        // dial turns.
        var firstLineAngle = 45f + (360 - theta) % radialBarsSpace;
        var bodyRad = 0.4166666666666667 * dialDim;

        for (var i = 0; i < LINE_COUNT; i++)
        {
            var lineAngle = firstLineAngle + radialBarsSpace * i;
            // Angles run clockwise from straight up: sin gives x, cos gives y.
            var x = (float) (bodyRad * Math.Sin(Math.PI * lineAngle / 180));
            var y = (float) (bodyRad * Math.Cos(Math.PI * lineAngle / 180));
            
            bodyLines[i].localPosition = new Vector3(x, y, 0);
        }
    }

    /// <summary>
    /// maxAngle must be above zero, since a double remainder by zero gives NaN. With masking that
    /// needs stepRange of at least 2.
    /// </summary>
    public int GetCurrentStep()
    {
        // remap the angle to the mask bounds
        var maskedAngle = (currentAngle % maxAngle + maxAngle) % maxAngle;
        
        if (maskBounds)
        {
            // The masked span holds 2*stepRange-2 slots that climb to stepRange-1 and fall back.
            // Example: with stepRange 5, slots 0 to 7 read 0,1,2,3,4,3,2,1.
            var ret = (int) GeneralMath.Clamp((2 * stepRange - 2) * maskedAngle / maxAngle, 0, 2 * stepRange - 3);

            if (ret >= stepRange) ret = (2 * stepRange - 2) - ret;
            return ret;
        }
        
        // if we are at the end (spinner does not mask, so the end is actually
        // the end), just set the masked angle to the max angle to prevent the
        // offset to max step
        if (currentAngle == maxAngle) maskedAngle = maxAngle;
        // Example: stepRange 4 with one rotation per step gives maxAngle 1440. An angle of exactly
        // 1440 would wrap to 0; it is kept at 1440 and clamped to step 3.
        return (int) GeneralMath.Clamp(stepRange * (maskedAngle / maxAngle), 0, stepRange - 1);
    }

    public void NotifyDraggingStarted()
    {
        dialState = DialState.Dragging;
    }

    public void NotifyDraggingStopped()
    {
        dialState = DialState.Stationary;
    }
}
