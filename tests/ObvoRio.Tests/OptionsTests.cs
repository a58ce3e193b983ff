/*
 * Checks the mapping from the options' audio output choice to the player's AudioOutputMode, and
 * the round trip of the dynamic range setting through its platform string. The alias
 * PlayerAudioOutputMode tells the player's enum apart from the options' AudioOutputMode of the
 * same name.
 */
using System;
using ObvoRio.Helper;
using Xunit;
using PlayerAudioOutputMode = PlaybackLibrary.AudioOutputMode;

namespace ObvoRio.Tests
{
    // What the options' Apply hands to the disc player (GeneralOptionViewModel.ApplyToPlayback).
    public class OptionsTests
    {
        [Fact]
        public void AudioOutputChoiceBecomesThePlayersMode()
        {
            Assert.Equal(PlayerAudioOutputMode.UseWindowsAudioSettings, DiscViewModelHelper.OptionAudioSettingToDiscPlayerSetting(AudioOutputMode.UseWindowsAudioSettings));
            // Stereo maps to the player's 2.0 surround mode, whose name differs from the option's.
            Assert.Equal(PlayerAudioOutputMode.EllemexSurround20, DiscViewModelHelper.OptionAudioSettingToDiscPlayerSetting(AudioOutputMode.Stereo));
            Assert.Equal(PlayerAudioOutputMode.EllemexSurround51, DiscViewModelHelper.OptionAudioSettingToDiscPlayerSetting(AudioOutputMode.Surround51));
            Assert.Equal(PlayerAudioOutputMode.EllemexSurround71, DiscViewModelHelper.OptionAudioSettingToDiscPlayerSetting(AudioOutputMode.Surround71));
            Assert.Equal(PlayerAudioOutputMode.SPDIF, DiscViewModelHelper.OptionAudioSettingToDiscPlayerSetting(AudioOutputMode.SPDIF));
            // A value outside the choices falls back to the Windows settings.
            Assert.Equal(PlayerAudioOutputMode.UseWindowsAudioSettings, DiscViewModelHelper.OptionAudioSettingToDiscPlayerSetting((AudioOutputMode)99));
        }

        [Fact]
        public void DynamicRangeChoiceBecomesTheEngineStringAndBack()
        {
            string on = DynamicRangeControlType.On.ToPlatformString();

            // Only the prefix is checked here; the rest of the string is left open.
            Assert.StartsWith("NMPC.Settings.Value.Mode.Audio.Dynamic.Range.Control.On..", on);
            foreach (DynamicRangeControlType value in Enum.GetValues(typeof(DynamicRangeControlType)))
            {
                // Every enum value must survive ToPlatformString followed by ToEnumValue, so two
                // values that shared one string would fail this loop.
                Assert.Equal(value, value.ToPlatformString().ToEnumValue<DynamicRangeControlType>());
            }
        }
    }
}
