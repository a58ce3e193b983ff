/*
 * Translates between the player settings enums and the strings the playback engines use: each
 * enum value names its engine string in its Platform attribute. Also builds the rendering-mode
 * items the playback controllers show and marks the current one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using EvdaZa.Helper;
using ObvoRio.Playback;
using PlaybackLibrary;

namespace ObvoRio.Helper
{
    public static class PlayerExtensions
    {
        /// <summary>
        /// The engine string in the value's Platform attribute; null for a value without one.
        /// </summary>
        public static string ToPlatformString(this Enum value)
        {
            PlatformAttribute attribute;
            if (EnumAttributeHelper.TryGetAttribute(value, out attribute) && attribute.Value != null)
            {
                return attribute.Value.ToString();
            }
            return null;
        }

        /// <summary>
        /// The value of <typeparamref name="T"/> whose Platform attribute holds <paramref name="platformString"/>;
        /// default(T) when no value does.
        /// </summary>
        public static T ToEnumValue<T>(this string platformString) where T : struct
        {
            T value;
            TryGetEnumValue(platformString, out value);
            return value;
        }

        private static bool TryGetEnumValue<T>(string platformString, out T result) where T : struct
        {
            if (!string.IsNullOrEmpty(platformString))
            {
                foreach (T value in Enum.GetValues(typeof(T)))
                {
                    if (string.Equals(((Enum)(object)value).ToPlatformString(), platformString, StringComparison.OrdinalIgnoreCase))
                    {
                        result = value;
                        return true;
                    }
                }
            }
            result = default(T);
            return false;
        }

        public static RenderingModeViewModel ToPlayerSetting(this PlayerRenderingMode mode)
        {
            return new RenderingModeViewModel { RenderingMode = mode };
        }

        /// <summary>
        /// One item per engine rendering mode that a PlayerRenderingMode value names.
        /// </summary>
        public static IEnumerable<RenderingModeViewModel> ToPlayerSetting(this IEnumerable<string> renderingModes)
        {
            var result = new List<RenderingModeViewModel>();
            if (renderingModes != null)
            {
                foreach (var platformString in renderingModes)
                {
                    PlayerRenderingMode mode;
                    if (TryGetEnumValue(platformString, out mode))
                    {
                        result.Add(mode.ToPlayerSetting());
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Marks the item of <paramref name="mode"/> as current and the others as not.
        /// </summary>
        public static void SetIsCurrentTo(this IEnumerable<RenderingModeViewModel> renderingModes, PlayerRenderingMode mode)
        {
            if (renderingModes == null)
            {
                return;
            }
            foreach (var item in renderingModes)
            {
                item.IsCurrent = item.RenderingMode == mode;
            }
        }

        public static IEnumerable<string> GetRenderingModes(this DiscPlayer player)
        {
            return player.RenderingModes;
        }

        public static IEnumerable<string> GetRenderingModes(this IPlayer player)
        {
            return player.RenderingModes;
        }

        /// <summary>
        /// A view of the rendering modes the user can choose as default: those with a description.
        /// </summary>
        public static ICollectionView CreateDefaultRenderingModesView()
        {
            var modes = Enum.GetValues(typeof(PlayerRenderingMode)).Cast<PlayerRenderingMode>()
                .Where(mode =>
                {
                    LocalizableDescriptionAttribute attribute;
                    return EnumAttributeHelper.TryGetAttribute(mode, out attribute);
                })
                .ToList();
            var view = CollectionViewSource.GetDefaultView(modes);
            view.MoveCurrentToFirst();
            return view;
        }
    }
}
