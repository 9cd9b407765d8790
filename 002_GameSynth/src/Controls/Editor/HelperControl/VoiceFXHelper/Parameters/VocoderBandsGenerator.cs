/*
 * Keeps a fixed set of band-level tables and hands one out by preset name. The static constructor
 * scans this class's static non-public methods by reflection. Each method that carries exactly one
 * GeneratorAttribute and returns float[] is registered under the attribute's preset name.
 * PresetNames lists those names, and GetBandsData invokes the registered method. Adding a preset
 * therefore only takes a new attributed method, with no separate list to update.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#endregion

namespace GameSynth.Controls.Editor.HelperControl.VoiceFXHelper.Parameters;

public static class VocoderBandsGenerator
{
    #region Constants and Fields

    /// <summary>
    /// Each of the six tables holds 32 levels, scaled so that its largest entry is 1f. The panel
    /// clamps every entry into 0..1 when it copies a preset.
    /// </summary>
    private static readonly float[] MALE_1_BAND = new[]
    {
        0.005908f, 0.0132151f, 0.0307488f, 0.0706756f, 0.1527526f, 0.2912746f, 0.5302861f, 0.8537233f, 1f,
        0.9484691f, 0.7990183f, 0.7207327f, 0.7310214f, 0.6494718f, 0.60277f, 0.3777791f,
        0.2577689f, 0.210605f, 0.1962596f, 0.2156578f, 0.2197927f, 0.2005095f, 0.1317121f, 0.1075278f, 0.1210185f,
        0.1064697f, 0.0809144f, 0.0562798f, 0.0447226f, 0.0360101f, 0.0292617f, 0.0230314f
    };

    private static readonly float[] MALE_2_BAND = new[]
    {
        0.0010368f, 0.0027317f, 0.0080557f, 0.0222469f, 0.0484701f, 0.097231f, 0.1625559f, 0.2368897f, 0.2967299f,
        0.3878112f, 0.502111f, 0.5438831f, 0.5689528f, 0.587926f, 0.5724026f,
        0.673671f, 0.9229104f, 1f, 0.968595f, 0.8728562f, 0.9192008f, 0.8821666f, 0.6880021f, 0.5800675f, 0.5558815f,
        0.4464263f, 0.275387f, 0.1266328f, 0.0692977f, 0.0524497f, 0.051254f, 0.0546775f
    };

    private static readonly float[] FEMALE_1_BAND = new[]
    {
        0.0012825f, 0.0031244f, 0.0097477f, 0.0317692f, 0.0788576f, 0.1195008f, 0.1348378f, 0.2134158f, 0.5054646f,
        0.9667816f, 1f, 0.712962f, 0.4844879f, 0.3747988f, 0.2895382f,
        0.2309584f, 0.132258f, 0.0694422f, 0.0423042f, 0.0278097f, 0.0204911f, 0.019408f, 0.0216212f, 0.0197807f,
        0.0163232f, 0.0140032f, 0.0123205f, 0.011477f, 0.0112276f, 0.0112243f, 0.0089777f, 0.0064454f
    };

    private static readonly float[] FEMALE_2_BAND = new[]
    {
        0.0002253f, 0.00054158f, 0.0015865f, 0.0054325f, 0.013318f, 0.019847f, 0.026191f, 0.044086f, 0.115f, 0.23664f,
        0.36211f, 0.3763f, 0.3602f, 0.33018f, 0.36343f, 0.54225f,
        0.8213f, 1f, 0.88347f, 0.62691f, 0.44956f, 0.37692f, 0.34641f, 0.35216f, 0.34436f, 0.29017f, 0.20151f, 0.14277f,
        0.1098f, 0.081607f, 0.054752f, 0.032647f
    };

    private static readonly float[] MONSTER_1_BAND = new[]
    {
        0.0085496f, 0.017339f, 0.027962f, 0.036267f, 0.05005f, 0.069992f, 0.10888f, 0.23905f, 0.539f, 0.93748f, 1f, 0.68581f, 0.36474f, 0.141f, 0.067371f, 0.045639f, 0.028031f, 0.012681f,
        0.0054326f,
        0.0027249f, 0.0015319f, 0.0010844f, 0.0011799f, 0.0013345f, 0.0011891f, 0.00081646f, 0.00046837f, 0.00030465f,
        0.00021804f, 0.00017423f, 0.00012877f, 8.4929e-05f
    };

    private static readonly float[] MONSTER_2_BAND = new[]
    {
        0.1200289f, 0.2210209f, 0.2936605f, 0.3386983f, 0.4155507f, 0.5732428f, 0.8027909f, 0.9526083f, 1f, 0.8678298f, 0.7518336f, 0.6903515f, 0.6280223f,
        0.5269826f, 0.3760879f, 0.2437385f, 0.1584904f, 0.1203178f, 0.1046629f, 0.09555f, 0.0878154f, 0.0788699f,
        0.0596022f, 0.0416203f, 0.0286638f, 0.0228358f, 0.0191234f, 0.0148608f, 0.0107532f, 0.0079766f, 0.0060557f,
        0.0043046f
    };

    /// <summary>
    /// Maps each preset name to its provider method. The static constructor fills it once, and
    /// after that it is only read.
    /// </summary>
    private static Dictionary<string, MethodInfo> m_s_dicMethods = null;

    #endregion

    static VocoderBandsGenerator()
    {
        m_s_dicMethods = new Dictionary<string, MethodInfo>();

        // Only static non-public methods are returned here, so a public or instance provider with
        // the attribute would be skipped without any error.
        foreach (MethodInfo method in typeof(VocoderBandsGenerator).GetMethods(BindingFlags.Static | BindingFlags.NonPublic))
        {
            var attribute = method.GetCustomAttributes(typeof (GeneratorAttribute), false);

            if (attribute.Length == 1 && method.ReturnType == typeof (float[]))
            {
                string name = ((GeneratorAttribute) attribute[0]).PresetName;

                // When two methods share a preset name, only the first one that reflection returns
                // is kept. GetMethods gives no set order, so which duplicate wins is not fixed.
                if (!m_s_dicMethods.ContainsKey(name))
                {
                    m_s_dicMethods.Add(name, method);
                }
            }
        }
    }

    /// <summary>
    /// Builds a new array from the dictionary keys on each call. The panel builds its preset
    /// context menu from these names in this order.
    /// </summary>
    public static string[] PresetNames
    {
        get
        {
            return m_s_dicMethods.Keys.ToArray();
        }
    }

    /// <summary>
    /// Returns null for an unknown name, and a null name makes ContainsKey throw
    /// ArgumentNullException. The result is the static table itself, not a copy, so writing into it
    /// would change the preset for every later caller.
    /// </summary>
    public static float[] GetBandsData(string presetName)
    {
        if (m_s_dicMethods.ContainsKey(presetName))
        {
            return m_s_dicMethods[presetName].Invoke(null, null) as float[];
        }

        return null;
    }

    [GeneratorAttribute("Male 1")]
    private static float[] Male1()
    {
        return MALE_1_BAND;
    }

    [GeneratorAttribute("Male 2")]
    private static float[] Male2()
    {
        return MALE_2_BAND;
    }

    [GeneratorAttribute("Female 1")]
    private static float[] Female1()
    {
        return FEMALE_1_BAND;
    }

    [GeneratorAttribute("Female 2")]
    private static float[] Female2()
    {
        return FEMALE_2_BAND;
    }

    [GeneratorAttribute("Monster 1")]
    private static float[] Monster1()
    {
        return MONSTER_1_BAND;
    }

    [GeneratorAttribute("Monster 2")]
    private static float[] Monster2()
    {
        return MONSTER_2_BAND;
    }

    /// <summary>
    /// AllowMultiple is left at its default of false, so a method carries at most one of these,
    /// which matches the Length == 1 check in the static constructor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    private class GeneratorAttribute : Attribute
    {
        public string PresetName { get; private set; }

        public GeneratorAttribute(string presetName)
        {
            PresetName = presetName;
        }
    }
}
