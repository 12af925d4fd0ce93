/*
 * Drives the example host with its text commands and checks screens, texts and fields, one
 * behaviour per test. Play runs commands through Host.Run, Shown asks whether a listed screen is
 * active in the hierarchy, EnterSchool starts a fresh host and gets past name entry and the intro,
 * and TouchAndHold steps frames directly with a touch added again each frame. Tests begin with
 * Host.Start, EnterSchool or EngineLoop.Clear because engine, input and screen state are static
 * and shared.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job, through the example's scenes and commands.</summary>
public class JobTests
{
    internal static void Play(params string[] commands)
    {
        foreach (string command in commands)
        {
            Host.Run(command);
        }
    }

    /// <summary>
    /// Only Host.screens counts, and a screen hidden by its parent counts as not shown.
    /// </summary>
    internal static bool Shown(string screen)
    {
        return Host.screens.Any(s => s.name == screen && s.activeInHierarchy);
    }

    /// <summary>Names the player AB and clicks through the intro's 22 stages into view 1.</summary>
    internal static void EnterSchool()
    {
        Host.Start();
        // Each word after the method name goes in as a string, so KeyPress gets "A" then "B".
        Play("button KeyPress A", "button KeyPress B", "button SetName");
        for (int i = 0; i < 22; i++)
        {
            Play("click");
        }
        Play("wait 0.1");
    }

    /// <summary>Touches the active collider of that name, or an empty spot, and keeps the finger there.</summary>
    internal static void TouchAndHold(string name, int frames)
    {
        Vector2 position = Host.At(name);
        for (int i = 0; i < frames; i++)
        {
            // Step clears touches at the end of each frame, so the touch is added again every
            // frame: Began on the first, Stationary after.
            Input.touches.Add(new Touch { position = position, phase = i == 0 ? TouchPhase.Began : TouchPhase.Stationary });
            // Steps without Run, so nothing prints.
            EngineLoop.Step(Host.Frame);
        }
    }

    [Fact]
    public void NameEntryAddsAndTakesOffLettersAndSetNameHandsItOn()
    {
        Host.Start();
        PlayerName player = Object.FindObjectOfType<PlayerName>();
        Play("button KeyPress Backspace", "button KeyPress S", "button KeyPress A", "button KeyPress M",
            "button KeyPress X", "button KeyPress Backspace");
        Assert.Equal("SAM", player.playername.text);

        Play("button SetName");
        Assert.Equal("SAM", player.IC.playerName);
        Assert.False(Shown("NameScreen"));
        Assert.True(Shown("StoryScreen"));
    }

    [Fact]
    public void IntroStartsOnceTheNameIsSetAndTypesEachLineThenOpensViewOne()
    {
        Host.Start();
        IntroCutscene intro = Object.FindObjectOfType<IntroCutscene>();
        // Typing and clicking before SetName must not start the intro.
        Play("button KeyPress A", "click");
        Assert.False(intro.startedIntro);

        Play("button SetName");
        Assert.True(intro.fc.overlay.color.a > 0.9f);
        Play("click");
        Assert.Equal(" U", intro.storyText.text);
        Play("click", "wait 3");
        Assert.Equal("A", intro.diaName.text);
        Assert.Equal("  Maybe we should form a study group. Strength in numbers, right?", intro.storyText.text);
        Assert.Equal(0, intro.fc.overlay.color.a);

        Play("click", "click", "click", "click", "click", "click");
        Assert.True(Shown("ScaryFace"));
        Assert.False(Shown("DialogueScreen"));
        Play("click", "click", "wait 1");
        Assert.Equal(" a...", intro.storyText.text);

        // A null name gives the off-spot point (-100, -100), so this holds a touch on nothing for
        // 10 frames.
        TouchAndHold(null, 10);
        Assert.Equal(28, intro.storyStage);
        for (int stage = 29; stage <= 39; stage++)
        {
            Play("click");
        }
        Assert.True(Shown("View1"));
        Assert.False(Shown("StoryScreen"));
    }

    [Fact]
    public void ForwardAndBackwardTravelAndLockedOrBlockedDoorsStayShut()
    {
        EnterSchool();
        Play("click Forward", "wait 1.5");
        Assert.True(Shown("View2"));
        Assert.False(Shown("View1"));

        Play("click Principals", "wait 1.5");
        Assert.Equal("The principal's office is locked.", Object.FindObjectOfType<DiaManager>().diaText.text);
        Play("click", "wait 1", "click Classroom", "wait 1.5");
        Assert.True(Shown("View2"));
        Assert.False(Shown("View5"));

        Play("click Backward", "wait 1.5");
        Assert.True(Shown("View1"));

        TouchAndHold("Forward", 10);
        Play("wait 1.5");
        Assert.True(Shown("View2"));
        Assert.False(Shown("View3"));
    }

    [Fact]
    public void ConversationShowsOneLineAClickAndALetterAndThePlayersName()
    {
        EnterSchool();
        DiaManager manager = Object.FindObjectOfType<DiaManager>();
        Play("click Desk");
        Assert.Equal("AB", manager.nameText.text);
        Assert.Equal("My friend's journal is still on the desk.", manager.diaText.text);

        TouchAndHold(null, 10);
        Assert.True(Shown("Letter1"));
        Assert.False(Shown("DiaBox"));

        Play("click");
        Assert.False(Shown("Letter1"));
        Assert.Equal("I'll keep it for now.", manager.diaText.text);

        Play("click");
        Assert.False(Shown("DiaBox"));
    }

    [Fact]
    public void EscapeQuitsAndOtherKeysDoNot()
    {
        Host.Start();
        Play("key Space");
        Assert.False(Application.hasQuit);
        Play("key Escape");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void InteractLeavesTheColliderUnderAClickOrTapAndKeepsItWithNoInput()
    {
        // A small scene built by hand: the box sits at the origin with the default 1 by 1 size.
        EngineLoop.Clear();
        new GameObject("Camera").AddComponent<Camera>();
        Collider2D box = new GameObject("Box").AddComponent<Collider2D>();
        Interactor interactor = new GameObject("Interactor").AddComponent<Interactor>();

        Input.mouseButton = true;
        // (0.2, -0.3) lies within 0.5 of the box center on both axes, so it hits.
        Input.mousePosition = new Vector3(0.2f, -0.3f, 0);
        // Interact is called directly with no Step, so input is set and cleared by hand.
        interactor.Interact();
        Input.mouseButton = false;
        interactor.Interact();
        Assert.Same(box, interactor.hit.collider);

        // (5, 5) lies outside the box.
        Input.touches.Add(new Touch { position = new Vector2(5, 5) });
        interactor.Interact();
        Input.touches.Clear();
        Assert.Null(interactor.hit.collider);
    }
}
