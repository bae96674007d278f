using System;
using UnityEngine;

namespace QuickGolf
{
    /// <summary>
    /// One theme as read from its JSON file in Resources/ThemesSettings; paths are asset paths
    /// under Resources.
    /// </summary>
    [Serializable]
    public class Theme
    {
        public string name;
        public CoinSetting coinSetting;
        public FieldsColors fieldsColors;
        public Textures textures;
        public PhysicsSetting physics;
        public MenuSettings menuSettings;

        [Serializable]
        public class CoinSetting
        {
            public int themeCost;
            public int chipIn;
            public int min;
            public int max;
        }

        [Serializable]
        public class FieldsColors
        {
            public Color colUp;
            public Color colMiddle;
            public Color colShadow;
            public Color colGround;
        }

        [Serializable]
        public class Textures
        {
            public TextureSetting backG;
            public TextureSetting themeObj;
            public TextureSetting environ;
            public TextureSetting flag;
            public TextureSetting holeAbove;
            public TextureSetting holeUnder;
        }

        [Serializable]
        public class TextureSetting
        {
            public string pathTexture;
            public Color color;
        }

        [Serializable]
        public class PhysicsSetting
        {
            /// <summary> Gravity scale of the ball. </summary>
            public float Gravity;
            public string pathBallPh2dMat;
        }

        [Serializable]
        public class MenuSettings
        {
            public Color colTxtGameState;
            public Color colTxtLevelHUD;
            public Color colClockHUD;
        }
    }
}
