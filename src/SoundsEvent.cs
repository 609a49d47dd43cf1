/// <summary>
/// Explicitly numbered sound commands to play, stop, mute and set volume for music, sound and CV.
/// </summary>
public enum SoundsEvent
{
    PlayOver = 0,
    PlayMusic = 1,
    PlayCv = 2,
    StopMusic = 3,
    StopCv = 4,
    PlaySound = 5,
    StopSound = 6,
    StopAllSounds = 7,
    MuteMusic = 8,
    MuteSound = 9,
    MuteCv = 10,
    SetMusicVolume = 11,
    SetSoundVolume = 12,
    SetCvVolume = 13,
}
