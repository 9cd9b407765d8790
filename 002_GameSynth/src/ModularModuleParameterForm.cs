/*
 * A dialog that hosts a parameter-editing control supplied by the caller, placed inside a panel
 * anchored on all four sides. The two public constructors both run the private constructor, which
 * sizes the form to the control, and then record which module the dialog belongs to: either an
 * instance GUID or a module plug. The other identifier keeps its default, Guid.Empty or null.
 * Pressing Ctrl+Tab raises ChangeParameterDisplayingMode with the form as sender, and the close
 * button or Escape closes it.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using GameSynth.Controls;

namespace GameSynth
{
    /// <summary>
    /// 各モジュールのパラメータの設定画面.
    /// </summary>
    /// <seealso cref="GameSynth.GameSynthFormBase" />
    public partial class ModularModuleParameterForm : GameSynthFormBase
    {
        /// <summary>
        /// モジュールプラグ
        /// </summary>
        private readonly GameSynth.Data.Patches.Modular.ModulePlug m_modulePlug;
        /// <summary>
        /// このフォームが表示するモジュールのインスタンスID.
        /// </summary>
        private readonly Guid m_idModuleInstance = Guid.Empty;

        /// <summary>
        /// 指定したモジュールのパラメータを設定するインスタンスID
        /// </summary>
        public Guid ModuleInstanceId
        {
            get
            {
                return this.m_idModuleInstance;
            }
        }
        /// <summary>
        /// モジュールプラグ
        /// </summary>
        public GameSynth.Data.Patches.Modular.ModulePlug ModulePlug
        {
            get
            {
                return this.m_modulePlug;
            }
        }
        /// <summary>
        /// Tab+Ctrlが押されたときのデリゲート.
        /// </summary>
        /// <param name="sender">このインスタンス</param>
        public delegate void ModularModuleParameterFormEventHandler(ModularModuleParameterForm sender);
        /// <summary>
        /// モジュールパラメータ表示リストボックスの表示を更新するためのイベント.
        /// Tab + Ctrlキーが押されたときに発生します.
        /// </summary>
        public event ModularModuleParameterFormEventHandler ChangeParameterDisplayingMode;

        /// <summary>
        /// コンストラクター.
        /// </summary>
        public ModularModuleParameterForm()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="parametersContainControl">パラメータを配置するコントロール</param>
        private ModularModuleParameterForm(Control parametersContainControl)
            : this()
        {
            // The form grows or shrinks by the height difference, and the all-side anchoring
            // stretches the panel by the same amount to fit the control; for example, a 400 px
            // control and the 292 px panel make the form 108 px taller.
            this.Height += parametersContainControl.Height - m_pnlParamsPanelContainer.Height;

            // The hosted control takes the panel's background colour so the two blend together.
            parametersContainControl.BackColor = m_pnlParamsPanelContainer.BackColor;
            this.m_pnlParamsPanelContainer.Controls.Add(parametersContainControl);
        }

        /// <summary>
        /// ファントムモジュールパラメータコントロールのコンストラクター
        /// </summary>
        /// <param name="idMouduleInstance">インスタンスID</param>
        /// <param name="parametersContainControl">パラメータを配置するコントロール</param>
        public ModularModuleParameterForm(Guid idMouduleInstance, Control parametersContainControl)
            : this(parametersContainControl)
        {
            // Only the GUID is set on this path, so ModulePlug stays null for forms built this
            // way.
            this.m_idModuleInstance = idMouduleInstance;
        }
        /// <summary>
        /// 実モジュールパラメータコントロールのコンストラクター
        /// </summary>
        /// <param name="plug">モジュールプラグ</param>
        /// <param name="parametersContainControl">パラメータを配置するコントロール</param>
        public ModularModuleParameterForm(GameSynth.Data.Patches.Modular.ModulePlug plug, Control parametersContainControl)
            : this(parametersContainControl)
        {
            // Only the plug is set on this path, so ModuleInstanceId stays Guid.Empty and callers
            // can use that to tell the two kinds of form apart.
            this.m_modulePlug = plug;
        }

        /// <summary>
        /// ロード時のイベント
        /// </summary>
        /// <param name="e">イベントデータ</param>
        protected override void OnLoad(EventArgs e)
        {
            // 閉じるボタンのcilckイベントハンドラを設定
            this.m_btnClose.Click += new EventHandler(this.m_btnClose_Click);

            // 閉じるボタンにフォーカスを設定
            this.m_btnClose.Select();

            // 呼び出し基底クラスのロードイベントハンドラメソッドを呼ぶ
            base.OnLoad(e);
        }
        /// <summary>
        /// 移動時のイベント
        /// </summary>
        /// <param name="e">イベントデータ</param>
        protected override void OnMove(EventArgs e)
        {
            // 表示を更新
            this.Refresh();

            // 呼び出し基底クラスの移動イベントハンドラメソッドを呼ぶ
            base.OnMove(e);
        }
        /// <summary>
        /// キーが押されたときのイベント.
        /// Tab + Ctrlが押された時に、登録されているモジュールパラメータ画面を変更するメソッドを呼び出します.
        /// </summary>
        /// <param name="e">イベントデータ</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // パラメータ表示方法を変更メソッド呼び出し
            if (e.KeyCode == Keys.Tab && e.Control &&
                this.ChangeParameterDisplayingMode != null)
            {
                // KeyPreview is on, so this runs even when a child control has focus. When no
                // handler is subscribed, Ctrl+Tab is left unhandled and passes through unchanged.
                e.Handled = true;
                this.ChangeParameterDisplayingMode(this);
            }
            // 呼び出し基底クラスのキーダウンイベントハンドラメソッドを呼ぶ
            base.OnKeyDown(e);
        }

        /// <summary>
        /// 閉じるボタンのクリックイベント
        /// </summary>
        /// <param name="sender">オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void m_btnClose_Click(object sender, EventArgs e)
        {
            // このコントロールを閉じる
            this.Close();
        }
    }
}
