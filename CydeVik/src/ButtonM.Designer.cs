namespace CydeVik;

public partial class ButtonM
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        if (disposing)
        {
            brushSelectedStr.Dispose();
            brushUnSelectedStr.Dispose();
            brushDisableStr.Dispose();
            brushClickedDownStr.Dispose();
            sf.Dispose();
        }

        base.Dispose(disposing);
    }

    #region 组件设计器生成的代码

    /// <summary> 
    /// 设计器支持所需的方法 - 不要
    /// 使用代码编辑器修改此方法的内容。
    /// </summary>
    private void InitializeComponent()
    {
        SuspendLayout();
        // 
        // ButtonM
        // 
        BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
        Name = "ButtonM";
        Size = new System.Drawing.Size(148, 79);
        ResumeLayout(false);
    }

    #endregion
}
