/*
 * A small dialog for editing a random range value between 0 and 1 in 0.01 steps. It raises
 * ValueChanged on every edit so the caller can preview the change live; TempRandomRange returns
 * the current value, and OK or Cancel close the dialog with the matching DialogResult.
 */
using System;
using System.Windows.Forms;
using GameSynth.Controls;

namespace GameSynth
{
    /// <summary>
    /// ランダムのレンジを変更するためのフォーム.
    /// </summary>
    public partial class RandomRangeDetailSettingForm : GameSynthFormBase
    {
        #region Variables

        #endregion Variables

        #region Constructors

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public RandomRangeDetailSettingForm(float randomRangeValue)
        {
            InitializeComponent();

            // The designer's maximum of 0.5 is raised to 1 before the value is assigned, so
            // incoming values between 0.5 and 1 fit the control's range.
            this.m_nudTempRandomValue.Maximum = 1;
            this.m_nudTempRandomValue.Value = (decimal)randomRangeValue;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// 仮のランダムレンジの値
        /// </summary>
        public float TempRandomRange
        {
            // The value is converted from the control's decimal, so it carries at most the two
            // decimal places the control shows.
            get { return (float)this.m_nudTempRandomValue.Value; }
        }

        #endregion Properties

        #region Delegates

        /// <summary>
        /// ランダムレンジの値が変更時のイベント.
        /// </summary>
        /// <param name="sender">このインスタンス</param>
        public delegate void RandomRangeDetailSettingFormEventHandler(RandomRangeDetailSettingForm sender);

        #endregion Delegates

        #region Events

        /// <summary>
        /// ランダムレンジの値が変更時のイベント.
        /// </summary>
        public event RandomRangeDetailSettingFormEventHandler ValueChanged;

        #endregion Events

        #region OverrideMethods

        /// <summary>
        /// ロード時のイベント.
        /// </summary>
        /// <param name="e">イベントデータ</param>
        protected override void OnLoad(EventArgs e)
        {
            // Subscribing here rather than in the constructor means the initial value set in the
            // constructor does not raise ValueChanged.
            this.m_nudTempRandomValue.ValueChanged += new EventHandler(m_nudTempRandomValue_ValueChanged);
            base.OnLoad(e);
        }

        #endregion OverrideMethods

        #region Methods

        /// <summary>
        /// ランダムレンジの値が変更されたときのイベントメソッド.
        /// </summary>
        /// <param name="sender">オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void m_nudTempRandomValue_ValueChanged(object sender, EventArgs e)
        {
            // The event fires on every step of the control, not only when OK is pressed.
            if (this.ValueChanged != null)
            {
                this.ValueChanged(this);
            }
        } 

        #endregion Methods
    }
}
