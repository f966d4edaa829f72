/*
 * Loads whole scenes by name to check two things: the ending sequence's cutscene, fade and
 * scrolling credits, and the scene loader's fade transition. The loader checks include a second
 * request made mid-fade and a restart through a button. Each assertion checks the state at a
 * moment set by the preceding Wait calls.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SceneTests : GameTest
{
    [Fact]
    public void EndingShowsTheCutsceneThenFadesInTheCreditsAndMovesThem()
    {
        SceneManager.LoadScene("EndingCreditScene");
        var ending = Find<EndingCreditSequence>();
        var fade = Field<Image>(ending, "_fadeImg");
        // The credits should start near _from and finish at _to; both anchored positions are read
        // once, before anything moves.
        Vector2 from = Field<RectTransform>(ending, "_from").anchoredPosition, to = Field<RectTransform>(ending, "_to").anchoredPosition;
        Wait(1f);
        Assert.True(Field<GameObject>(ending, "_cutSceneObj").activeSelf);
        Assert.False(Field<GameObject>(ending, "_creditObj").activeSelf || Scenes.Credit.gameObject.activeSelf);

        // At 3 s the credit object is on and the fade is about half opaque, but the scrolling
        // credits are not yet shown.
        Wait(2f);
        Assert.True(Field<GameObject>(ending, "_creditObj").activeSelf);
        Assert.InRange(fade.color.a, 0.4f, 0.6f);
        Assert.False(Scenes.Credit.gameObject.activeSelf);

        // By 5.5 s the fade is complete and the credits sit strictly between from and to, at least
        // one unit from each end. Two seconds later they rest exactly at _to.
        Wait(2.5f);
        Assert.Equal(1f, fade.color.a);
        Assert.True(Scenes.Credit.gameObject.activeSelf);
        Assert.InRange(Scenes.Credit.anchoredPosition.y, from.y + 1f, to.y - 1f);
        Wait(2f);
        Assert.Equal(to, Scenes.Credit.anchoredPosition);
    }

    [Fact]
    public void LoaderFadesLoadsAndRestartsAndDropsARequestDuringAFade()
    {
        SceneManager.LoadScene("TitleScene");
        var loader = SceneLoader.Instance;
        var fade = Field<Image>(loader, "_fadeImg");
        int loaded = 0;
        loader.SceneLoaded += () => loaded++;
        Wait(0.1f);
        Assert.False(fade.enabled);

        // The second request, at 0.25 s, arrives mid-fade and is dropped. EndingCreditScene
        // becomes active, SceneLoaded fires once, and the fade image ends hidden at alpha 0.
        loader.LoadScene("EndingCreditScene");
        Wait(0.25f);
        loader.LoadScene("MainScene");
        Assert.True(fade.enabled && SceneLoader.IsTransitioning);
        Assert.InRange(fade.color.a, 0.3f, 0.7f);
        Wait(0.3f);
        Assert.Equal("EndingCreditScene", SceneManager.GetActiveScene().name);
        Assert.Equal(0, loaded);
        Wait(0.6f);
        Assert.Equal(1, loaded);
        Assert.False(fade.enabled || SceneLoader.IsTransitioning);
        Assert.Equal(0f, fade.color.a);
        Assert.Same(loader, SceneLoader.Instance);
        Assert.Equal("EndingCreditScene", SceneManager.GetActiveScene().name);

        var before = Find<EndingCreditSequence>();
        // OnClick reloads the current scene: the old EndingCreditSequence is destroyed, a new one
        // exists, and SceneLoaded fires a second time.
        new GameObject("RestartButton").AddComponent<SceneTransitionTest>().OnClick();
        Wait(1.2f);
        Assert.Equal(2, loaded);
        Assert.True(before == null);
        Assert.NotNull(Find<EndingCreditSequence>());
    }
}
