/*
 * Walks the main scene with click and wait commands, talking to spots that grant items, and checks
 * which boss scene Backward in view 3 loads or, without the items, that its dialogue plays
 * instead.
 */
using UnityEngine;
using Xunit;

/// <summary>Items granted by dialogues, and the ending that Backward in view 3 leads to.</summary>
public class EndingTests
{
    private static void Talk(string spot)
    {
        // Opens the spot's dialogue, clicks three more times, then waits 1 s, which is 50 frames.
        JobTests.Play("click " + spot, "click", "click", "click", "wait 1");
    }

    [Theory]
    [InlineData(false, "BossFight1")]
    [InlineData(true, "BossFight2")]
    public void FoundItemsOpenThePrincipalsOfficeAndLeadToTheirEnding(bool friendsReport, string ending)
    {
        JobTests.EnterSchool();
        Talk("Desk");
        JobTests.Play("click Forward", "wait 1.5");
        Talk("Bench");
        JobTests.Play("click Principals", "wait 1.5");
        Assert.True(JobTests.Shown("View5"));

        Talk("Cabinet");
        if (friendsReport)
        {
            Talk("Report");
        }
        // Each wait 1.5 steps 75 frames after a move before the next click.
        JobTests.Play("click Backward", "wait 1.5", "click Forward", "wait 1.5");
        Talk("Locker");
        JobTests.Play("click Bathroom", "wait 1.5");
        Talk("Mirror");
        JobTests.Play("click Backward", "wait 1.5", "click Backward");
        Assert.True(JobTests.Shown(ending));
    }

    [Fact]
    public void BackwardInViewThreeWithoutTheItemsPlaysItsDialogue()
    {
        JobTests.EnterSchool();
        JobTests.Play("click Forward", "wait 1.5", "click Forward", "wait 1.5", "click Backward");
        Assert.Equal("We can't leave yet, there's more to find.", Object.FindObjectOfType<DiaManager>().diaText.text);
        Assert.True(JobTests.Shown("View3"));
    }
}
