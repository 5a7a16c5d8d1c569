using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// The scene's sky and weather: the sky box textures, the fog (put on the shaders as the
    /// globals _FogColor and _FogParam = start, end) and rain and snow following the camera. A
    /// region may change them; leaving it resumes the scene's own environment.
    /// </summary>
    public class UESky
    {
        private string mDefCapTex = string.Empty;
        private string mDefFrontTex = string.Empty;
        private string mDefBackTex = string.Empty;
        private Color mDefFogColor = Color.gray;
        private float mDefFogStart = 50f;
        private float mDefFogEnd = 300f;

        public UESky()
        {
            ApplyFog(mDefFogColor, mDefFogStart, mDefFogEnd);
        }

        public string SkyCapTex { get; private set; }
        public string SkyFrontTex { get; private set; }
        public string SkyBackTex { get; private set; }
        public Color FogColor { get; private set; }
        public float FogStart { get; private set; }
        public float FogEnd { get; private set; }
        // region that changed the environment, 0 for the scene's own
        public uint ChangedByRegion { get; private set; }
        public bool Raining { get; private set; }
        public bool Thundering { get; private set; }
        public bool Snowing { get; private set; }
        public bool BigSnow { get; private set; }
        // the weather follows this transform (the camera)
        public Transform WeatherFollow { get; private set; }

        private void ApplyFog(Color color, float start, float end)
        {
            FogColor = color;
            FogStart = start;
            FogEnd = end;
            Shader.SetGlobalVector("_FogColor", new Vector4(color.r, color.g, color.b, color.a));
            Shader.SetGlobalVector("_FogParam", new Vector4(start, end, 0, 0));
        }

        public void ChangeEnvironment(string capTex, string frontTex, string backTex, Color fogColor, float fogStart, float fogEnd, float transSecond, uint regionID)
        {
            SkyCapTex = capTex;
            SkyFrontTex = frontTex;
            SkyBackTex = backTex;
            ApplyFog(fogColor, fogStart, fogEnd);
            ChangedByRegion = regionID;
        }

        // Back to the scene's own sky; force also when another region changed it
        public void ResumeEnvironment(float transSecond, uint regionID, bool force)
        {
            if (!force && ChangedByRegion != 0 && ChangedByRegion != regionID)
            {
                return;
            }
            SkyCapTex = mDefCapTex;
            SkyFrontTex = mDefFrontTex;
            SkyBackTex = mDefBackTex;
            ApplyFog(mDefFogColor, mDefFogStart, mDefFogEnd);
            ChangedByRegion = 0;
        }

        public void SetRaining(bool raining, Transform follow, bool thundering)
        {
            Raining = raining;
            Thundering = raining && thundering;
            WeatherFollow = follow;
        }

        public void SetSnowing(bool snowing, Transform follow, bool bigSnow, uint regionID)
        {
            Snowing = snowing;
            BigSnow = snowing && bigSnow;
            WeatherFollow = follow;
        }
    }
}
