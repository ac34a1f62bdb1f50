// The day's parts of the scenes: the music in every game scene; the ship's bed with its confirm dialog; the rain and
// the lamps outdoors; a cave (rain, no lamps).
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>What every game scene holds for the day: the playlist.</summary>
    static void Day()
    {
        MusicPlaylist music = Make("MusicPlaylist", typeof(AudioSource), typeof(MusicPlaylist)).GetComponent<MusicPlaylist>();
        music.audiomusic = new List<AudioClip> { Resources.Load<AudioClip>("Track1"), Resources.Load<AudioClip>("Track2"), Resources.Load<AudioClip>("Track3") };
        Fill(music);
    }

    /// <summary>The ship's bed: a click opens the confirm dialog (ConfiremDialog), whose yes puts the player to sleep.</summary>
    static void Bed()
    {
        ConfirmDialog dialog = Dialog<ConfirmDialog>("ConfiremDialog");
        dialog.messagelbl.text = "Do you want to sleep?";
        EventDelegate.Add(dialog.yesBtn.onClick, () => Player.intance.OnPlayerSleep());
        EventDelegate.Add(dialog.yesBtn.onClick, dialog.toogle);
        EventDelegate.Add(dialog.noBtn.onClick, dialog.toogle);
        EventDelegate.Add(Make("Bed", typeof(UIButton)).GetComponent<UIButton>().onClick, dialog.toogle);
    }

    /// <summary>A closed NGUI dialog (ConfirmDialog, MessageDialog): faded out, its tween at rest.</summary>
    static T Dialog<T>(string name) where T : Component
    {
        GameObject box = Make(name, typeof(UIWidget), typeof(TweenAlpha), typeof(T));
        box.GetComponent<UIWidget>().alpha = 0;
        box.GetComponent<TweenAlpha>().enabled = false;
        typeof(T).GetField("tweener").SetValue(box.GetComponent<T>(), box.GetComponent<TweenAlpha>());
        return Fill(box.GetComponent<T>());
    }

    /// <summary>The rain's particles and sound.</summary>
    static void Weather()
    {
        Make("Rain", typeof(ParticleSystem), typeof(Rain));
        Make("RainAudio", typeof(AudioSource), typeof(RainAudio)).GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("Rain");
    }

    /// <summary>Outdoors: the weather, a lamp (Lights) and a light post (LightPost) on its torch.</summary>
    static void Outdoors()
    {
        Weather();
        Make("Lamp", typeof(Light), typeof(Lights));
        Make("LightPost", typeof(Light), typeof(LightPost)).GetComponent<LightPost>().Torch = Make("Torch");
    }
}
