/*
 * Static helpers that connect editor controls to the shared patch in Globals.Patch.
 * SetParameterValue resolves a parameter name to its index and writes through it.
 * SetAutomationCurveAndMetaParametersToSlider clears a slider panel's links, binds it to the
 * parameter's automation curve, and then assigns it to each meta parameter that has a variation
 * naming the parameter.
 */
using GameSynth.Data;

namespace GameSynth.Controls.Editor
{
    /// <summary>
    /// 與編輯器相關的一些靜態方法集合
    /// </summary>
    public static class EditorHelpers
    {
        /// <summary>
        /// 寫入資料至 Patch 當中的參數
        /// </summary>
        /// <param name="parameterName">參數名稱</param>
        /// <param name="value">寫入數值</param>
        /// <returns>寫入成功或失敗</returns>
        public static bool SetParameterValue(string parameterName, object value)
        {
            // The name is looked up again on every call, and its index goes straight to
            // Parameter_SetValue. The method returns whatever Parameter_SetValue returns, so the
            // caller learns about a failed write only through the false result.
            return Globals.Patch.Parameter_SetValue(Globals.Patch.Parameter_GetIndex(parameterName), value);
        }

        /// <summary>
        /// 重新連接 Patch 的參數至滑桿面板內的滑桿
        /// </summary>
        /// <param name="sliderPanel">滑桿面板</param>
        /// <param name="parameter">參數</param>
        public static void SetAutomationCurveAndMetaParametersToSlider(GameSynthSliderPanel sliderPanel, Parameter parameter)
        {
            // 先清除滑桿面板的參數連接
            sliderPanel.ResetAssignMetaParameterAndAutomationCurve();
            // 重新連接至 Patch 當中的參數
            sliderPanel.AssignToAutomationCurve(parameter.AutomationCurve);

            // 連接到存在此參數的 MetaParameter
            for (int i = 0; i < Globals.Patch.MetaParameter_GetNumber(); i++)
            {
                // Each pass fetches the full name list and takes entry i, so this loop relies on
                // GetNames holding at least MetaParameter_GetNumber entries.
                MetaParameter metaParameter = Globals.Patch.MetaParameter_Get(Globals.Patch.MetaParameter_GetNames()[i]);
                // A meta parameter is linked if any of its variations targets this parameter. One
                // that has several matching variations is still assigned only once per pass.
                if (metaParameter.Variations.Exists(v => v.ParameterName == parameter.Name))
                {
                    sliderPanel.SimpleAssignToMetaParameter(metaParameter.Name);
                }
            }
        }
    }
}
