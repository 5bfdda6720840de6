/*
 * Drives the menu and game scenes through the SceneTest harness and checks what they do. It covers
 * the loading bar filling over frames, buttons that load scenes, and the save file written on exit
 * or pause and read back at the next start. It also covers the remove-ads button following a store
 * receipt and the menu camera tilting with the accelerometer. Each test loads a scene or adds a
 * bare object, advances time with Frames, then finds components by GameObject name, so these names
 * must match the scene objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    /// <summary>
    /// GameObject.Find returns null once no active object is named Menu, so calling this after the
    /// menu scene is gone throws on GetComponent.
    /// </summary>
    static MainMenuScript Menu() => GameObject.Find("Menu").GetComponent<MainMenuScript>();

    /// <summary>
    /// Tests compare the file as exact JSON text, so field order and formatting matter.
    /// </summary>
    static string SaveFile() => File.ReadAllText(Path.Combine(Application.persistentDataPath, "save.json"));

    [Fact]
    public void StartGameShowsTheLoadingBarUntilTheGameSceneRuns()
    {
        Scene(0);
        var menu = Menu();
        menu.StartGame();
        Assert.True(menu.m_sliderGO.activeSelf && menu.m_loadingText.activeSelf);
        Assert.False(menu.m_light.activeSelf);
        Assert.All(menu.m_disableToo, go => Assert.False(go.activeSelf));
        // The slider is sampled before and after each of three frames. The expected 0, 0.333,
        // 0.667, 1 is one third per frame, and rounding to three places keeps float error out of
        // the comparison.
        var bar = new List<float> { menu.m_slider.value };
        for (int i = 0; i < 3; i++)
        {
            Frames(1);
            bar.Add(menu.m_slider.value);
        }
        Assert.Equal(new[] { 0, 0.333f, 0.667f, 1 }, bar.Select(v => MathF.Round(v, 3)));
        Frames(1);
        // Unity overloads == so a destroyed component equals null; the menu is expected gone once
        // the game scene has replaced it on the fourth frame.
        Assert.True(menu == null);
        Assert.NotNull(GameObject.Find("GameCanvas"));
    }

    [Fact]
    public void GameSceneStartsAtTheCurrentLevelAndItsButtonsLoadScenes()
    {
        var loaded = new List<int>();
        Scenes.Register();
        // The listener records every scene loaded from here on: the first game load, the reload,
        // then the menu, giving 1, 1, 0.
        SceneManager.sceneLoaded += (scene, mode) => loaded.Add(scene.buildIndex);
        SceneManager.LoadScene(1);
        // The level is set before any frame passes, and the label is expected to read Attic for
        // level 2.
        GameObject.Find("ScriptsHolderGO").GetComponent<LevelManager>().m_currentLevel = 2;
        Frames(1);
        Assert.Equal("Attic", GameObject.Find("LevelText").GetComponent<TextMeshProUGUI>().text);
        Assert.NotNull(GameObject.Find("GameCanvas"));
        GameObject.Find("Init").GetComponent<InitScript>().ReloadGame();
        Frames(1);
        GameObject.Find("Init").GetComponent<InitScript>().MainMenu();
        Assert.Equal(new[] { 1, 1, 0 }, loaded);
        Assert.NotNull(GameObject.Find("Menu"));
    }

    [Fact]
    public void ExitSavesAndQuits()
    {
        Scene(0);
        Menu().Exit();
        // With no rating panel present, exit is expected to write the flag as true.
        Assert.Equal("{\"m_ratingEnabled\":true}", SaveFile());
        Assert.True(Host.hasQuit);
    }

    [Fact]
    public void SaveIsReadBackAtTheNextStart()
    {
        Scene(0);
        Add<RatePanelScript>("RatePanel").m_isRatingEnabled = false;
        Frames(1);
        SaveScript.Sgtn.SaveTheGame();
        // Resetting the host and loading scene 0 again stands for a new start, and the loaded data
        // must carry the false flag written before it.
        Host.Reset();
        Scene(0);
        Assert.True(LoadSaveScript.Sgtn.m_isLoaded);
        Assert.False(LoadSaveScript.Sgtn.m_loadedData.m_ratingEnabled);
    }

    [Fact]
    public void PausesSaveAfterTheFirstWithTheFlagOfThePanelElseTheSaveElseTrue()
    {
        Scene(0);
        var save = GameObject.Find("SaveModule");
        // The first pause message writes nothing. Later ones write the rate panel's flag if a
        // panel exists, otherwise the loaded data's flag, otherwise true. A new ClassToBeSaved
        // yields false here, and the added panel yields true.
        save.SendMessage("OnApplicationPause", true);
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "save.json")));
        save.SendMessage("OnApplicationPause", false);
        Assert.Equal("{\"m_ratingEnabled\":true}", SaveFile());
        LoadSaveScript.Sgtn.m_isLoaded = true;
        LoadSaveScript.Sgtn.m_loadedData = new ClassToBeSaved();
        save.SendMessage("OnApplicationPause", true);
        Assert.Equal("{\"m_ratingEnabled\":false}", SaveFile());
        Add<RatePanelScript>("RatePanel");
        Frames(1);
        save.SendMessage("OnApplicationPause", false);
        Assert.Equal("{\"m_ratingEnabled\":true}", SaveFile());
        File.Delete(Path.Combine(Application.persistentDataPath, "save.json"));
        // With the file deleted, quitting is expected to write it again.
        Application.Quit();
        Assert.Equal("{\"m_ratingEnabled\":true}", SaveFile());
    }

    [Fact]
    public void RemoveAdsIsOfferedUntilTheProductHasAReceipt()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        // The purchase object is destroyed before the first frame, so the menu starts without it
        // and its button stays hidden.
        Object.Destroy(GameObject.Find("PurchaseFreeAds"));
        Frames(1);
        var menu = Menu();
        Assert.False(menu.m_purchaseButton.activeSelf);
        Add<PurchaseFreeAds>("PurchaseFreeAds");
        Frames(1);
        Assert.True(menu.m_purchaseButton.activeSelf);
        menu.CallToPurchaseFreeAds();
        Frames(1);
        // Without a receipt the purchase attempt is expected to log one failure and leave the
        // button shown.
        Assert.Equal(1, Count("Purchase of ads failed"));
        Assert.True(menu.m_purchaseButton.activeSelf);

        PurchaseFreeAds.m_StoreController.products.WithID("ads").GiveReceiptForTest();
        Frames(1);
        Assert.False(menu.m_purchaseButton.activeSelf);
        SceneManager.LoadScene(1);
        Frames(2);
        Assert.False(GameObject.Find("RemoveAdsButton").GetComponent<Button>().interactable);
        GameObject.Find("Init").GetComponent<InitScript>().CallToPurchaseFreeAds();
        Assert.Equal(2, Count("Purchase of ads failed"));
        // Once the ads product has a receipt, showing an interstitial is expected to log nothing
        // about it.
        MyAppodeal.Instance.ShowInterstitional();
        Assert.Equal(0, Count("interstitial"));
    }

    [Fact]
    public void MenuCameraTiltsWithTheAccelerometerAroundItsStartRotation()
    {
        var camera = Add<CameraMenu>("MenuCamera");
        camera.rotAngle = new Vector2(20, 10);
        camera.transform.rotation = Quaternion.Euler(new Vector3(10, 0, 0));
        Input.acceleration = new Vector3(0.5f, -0.2f, 0);
        Frames(100);
        // After 100 frames the camera must face within half a degree of (8, 10, 0). That fits 10 +
        // (-0.2 × 10) = 8 for pitch and 0.5 × 20 = 10 for yaw around the start rotation.
        Assert.True(Vector3.Angle(camera.transform.forward, Quaternion.Euler(new Vector3(8, 10, 0)) * Vector3.forward) < 0.5f);
    }
}
