/*
 * Drives the TitleView appearance panel with the Player's click, drag and wait commands, then
 * checks the coach's bones, blend shapes, animator state, camera and PlayerPrefs. Most tests go
 * through ShowTitleView, which boots to the home view and opens the panel directly. The expression
 * test instead sets a PlayerPrefs key before showing the view, so that the stored value is applied
 * on show. The helpers look up the character and its bones again on every call, so a test sees
 * objects that a click has rebuilt.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests;

// A1: the appearance panel (TitleView), which no menu opens: shown with ViewManager.ShowView.
public class TitleViewTests
{
    /// <summary>
    /// Read from the CharacterManager singleton on each access, never cached.
    /// </summary>
    static GameObject Coach => CharacterManager.instance.character;

    static Player ShowTitleView()
    {
        var p = Session.Home();
        ViewManager.instance.ShowView(ViewType.TitleView);
        // Gives the view time to appear before the screen dump is read.
        p.Run("wait 0.1");
        Assert.StartsWith("view: TitleView", p.Run("screen"));
        return p;
    }

    /// <summary>
    /// Searches the coach's hierarchy by name through Utility.FindChild.
    /// </summary>
    static Transform Bone(string name) => Utility.FindChild(Coach, name);

    static Transform Hair(string prefix)
    {
        Transform parent = Bone("cf_J_FaceUp_ty");
        // Only direct children of the face bone are scanned. Assert.Single then fails if a rebuild
        // leaves both the old and the new hair in place.
        var hairs = Enumerable.Range(0, parent.childCount).Select(parent.GetChild).Where(t => t.name.StartsWith(prefix)).ToList();
        Assert.Single(hairs);
        return hairs[0];
    }

    /// <summary>
    /// Reads the named bone's SkinnedMeshRenderer, where the face's blend shape weights live.
    /// </summary>
    static float Weight(string mesh, int index) => Bone(mesh).GetComponent<SkinnedMeshRenderer>().GetBlendShapeWeight(index);

    [Fact]
    public void HairBodyBarAndExpressionChangeTheCoach()
    {
        var p = ShowTitleView();

        // Front hair: rebuilt (the old one gone), its key toggled.
        Transform hair = Hair("Hair_F_");
        p.Run("click CFFBtn");
        // Compares Transform identity, so a rebuilt hair passes even if its name is unchanged.
        Assert.NotSame(hair, Hair("Hair_F_"));
        Assert.Equal(21, PlayerPrefs.GetInt("frontHair"));

        // Bust bar: 0.25 -> 0.75 gives BreastSize 75, and the bust bone grows.
        p.Run("drag BreastSizeScrollBar 200 0");
        Assert.Contains("BreastSizeScrollBar scrollbar 0.75", p.Run("screen"));
        Assert.Equal(75, Coach.GetComponent<ModifyBody>().BreastSize);
        Assert.Equal(1.2f, Bone("cf_d_bust01_L").localScale.x, 3);

        // Eye button: the default closed eyes give way to open ones, on the face's blend shapes.
        p.Run("click EyeBtn");
        p.Run("wait 0.1");
        var eye = Coach.GetComponentInChildren<ExpressionControlEye>();
        Assert.Equal((0, 100), (eye.Def_cl, eye.Def_op));
        Assert.Equal((0f, 100f), (Weight("cf_O_eyeline", 0), Weight("cf_O_eyeline", 1)));
        Assert.Equal(1, PlayerPrefs.GetInt("eyeExpression"));
    }

    [Fact]
    public void HeightBarSetsTheHeightNotTheBustSpacing()
    {
        var p = ShowTitleView();
        p.Run("drag HeightScrollBar 80 0");
        var body = Coach.GetComponent<ModifyBody>();
        // The drag leaves Height at 50 and BreastSpacing at its untouched 50.
        Assert.Equal((50, 50), (body.Height, body.BreastSpacing));
        // Root scale follows 0.9444 + 0.1841 × Height / 100. For Height 50 that gives 0.9444 +
        // 0.09205 ≈ 1.0365.
        Assert.Equal(1.0365f, Coach.transform.localScale.y, 3);
        Assert.Equal(0.9899f, Bone("cf_j_head").localScale.y, 3);
    }

    [Fact]
    public void ExpressionsWrapPastTheLastAndTheSavedOneIsAppliedOnShow()
    {
        var p = Session.Home();
        // Set before ShowView so that the view reads it when it appears.
        PlayerPrefs.SetInt("mouthExpression", 2);
        ViewManager.instance.ShowView(ViewType.TitleView);
        p.Run("wait 0.1");
        var mouth = Coach.GetComponentInChildren<ExpressionControlMouth>();
        // Reads the third public mouth field by reflection. It should hold 100, the weight of
        // saved expression 2.
        Assert.Equal(100, (int)typeof(ExpressionControlMouth).GetFields()[2].GetValue(mouth));

        // The eyebrow has 34 expressions: the 34th click comes back to the first and clears the last.
        for (int i = 0; i < 34; i++) p.Run("click BrowBtn");
        var brow = Coach.GetComponentInChildren<ExpressionControlEyebrow>();
        var fields = typeof(ExpressionControlEyebrow).GetFields();
        Assert.Equal(34, fields.Length);
        Assert.Equal(0, PlayerPrefs.GetInt("browExpression"));
        // After wrapping, exactly one eyebrow field is non-zero, and its weight is 100.
        Assert.Equal(new[] { 100 }, fields.Select(f => (int)f.GetValue(brow)).Where(v => v != 0));
        Assert.Equal(100, brow.Def_cl);
    }

    [Fact]
    public void SwitchesPosesAndCameraPresets()
    {
        var p = ShowTitleView();
        p.Run("click RenderBtn");
        p.Run("click HeadLookBtn");
        Assert.False(Camera.main.GetComponent<SporeImageEffects.ImageEffectGlare>().enabled);
        Assert.True(Coach.GetComponent<HeadCortrol>().headLook);
        Assert.Equal((0, 1), (PlayerPrefs.GetInt("render"), PlayerPrefs.GetInt("headlook")));

        p.Run("click CABtn");
        Assert.Contains("state Stand_00_00", p.Run("screen"));
        // Setting actionNumber to 9 makes the next click show Stand_10_00, and setting it to 29
        // gives Stand_00_00. The click therefore advances from the stored number and wraps after
        // the last pose.
        PlayerPrefs.SetInt("actionNumber", 9);
        p.Run("click CABtn");
        Assert.Contains("state Stand_10_00", p.Run("screen"));
        PlayerPrefs.SetInt("actionNumber", 29);
        p.Run("click CABtn");
        Assert.Contains("state Stand_00_00", p.Run("screen"));
        p.Run("click SportBtn");
        Assert.Contains("state Take 001", p.Run("screen"));

        p.Run("click CameraBtn");
        Assert.Equal(new Vector3(-0.07f, 0.5f, 1.25f), Camera.main.transform.localPosition);
        // Two more clicks complete a cycle of three presets, which returns the camera to 2.4 away
        // and sets "camera" back to 0.
        p.Run("click CameraBtn");
        p.Run("click CameraBtn");
        Assert.Equal(new Vector3(-0.13f, 0.5f, 2.4f), Camera.main.transform.localPosition);
        Assert.Equal(0, PlayerPrefs.GetInt("camera"));
    }

    [Fact]
    public void ChangeBodyLoadsTheBodyFileAndKeepsTheBodyWithoutOne()
    {
        var p = ShowTitleView();
        // Body 2's file, as CharacterMessage.SaveJson leaves it (here: elaine's body).
        string dir = Application.persistentDataPath;
        File.Copy(Path.Combine(dir, "elaine.json"), Path.Combine(dir, "2.json"));

        p.Run("click ChangeBodyBtn");
        var body = Coach.GetComponent<ModifyBody>();
        Assert.Equal(2, PlayerPrefs.GetInt("body"));
        Assert.Equal((36, 30, 48), (body.Height, body.BreastSize, body.UpperHipWidth));
        Assert.Equal(53, Coach.GetComponentInChildren<ModifyHead>().FaceLenth);
        // Height 36 through the same scale formula: 0.9444 + 0.1841 × 0.36.
        Assert.Equal(0.9444f + 0.1841f * 0.36f, Coach.transform.localScale.y, 3);

        // Body 1 has no file: the body stays as it is.
        p.Run("click ChangeBodyBtn");
        Assert.Equal(1, PlayerPrefs.GetInt("body"));
        // The values loaded from body 2's file remain.
        Assert.Equal((36, 30), (body.Height, body.BreastSize));
    }
}
