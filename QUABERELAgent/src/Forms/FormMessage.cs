/*
 * A reusable message dialog. Callers set the text, title, icon and up to three buttons, then show
 * it; the clicked button's stored result becomes the form's DialogResult and closes it. The
 * designer places Button1 rightmost, then Button2, then Button3, all anchored bottom-right. Each
 * full SetButtonN overload stores that button's result. The one-argument overload only toggles
 * visibility, so the stored result stays whatever was set earlier.
 */
using System;

using System.Drawing;

using System.Windows.Forms;


namespace QUABEREL.Forms;

public partial class FormMessage : Form
{
    public FormMessage()
    {
        InitializeComponent();
    }

    //---------------------------------------------
    //           FORM LOAD
    //---------------------------------------------
    private void FormMessage_Load(System.Object sender, System.EventArgs e)
    {
        // The designer gives the picture box a solid border, and load switches it back to the
        // default style.
        PictureBoxMessage.BorderStyle = Infragistics.Win.UIElementBorderStyle.Default;
    }
    //---------------------------------------------
    //---------------------------------------------
    //           PUBLIC MEMBERS
    //---------------------------------------------
    public void SetMessage(string message)
    {
        LabelMessage.Text = message;
    }
    public void SetTitle(string message)
    {
        this.Text = message;
    }
    public void SetImage(int image)
    {
        // Codes 1 to 4 pick the information, question, warning and error icons. 0 and any other
        // value, such as 7 or -1, clear the image.
        switch (image)
        {
            case 0:
                PictureBoxMessage.Image = null;
                break;
            case 1:
                PictureBoxMessage.Image = global::QUABEREL.Properties.Resources.MsgInformation;
                break;
            case 2:
                PictureBoxMessage.Image = global::QUABEREL.Properties.Resources.MsgQuestion;
                break;
            case 3:
                PictureBoxMessage.Image = global::QUABEREL.Properties.Resources.MsgWarning;
                break;
            case 4:
                PictureBoxMessage.Image = global::QUABEREL.Properties.Resources.MsgError;
                break;
            default:
                PictureBoxMessage.Image = null;
                break;
        }
    }

    public void SetButton1(bool visible, string caption, System.Windows.Forms.DialogResult res, bool color)
    {
        Button1.Visible = visible;
        Button1.Text = caption;
        // Graying happens only when color is false; passing true simply skips the call.
        if (!color)
            ClassWindows.DefineGrayButton(Button1);
        ResButton1 = res;
    }
    public void SetButton1(bool visible)
    {
        Button1.Visible = visible;
    }

    public void SetButton2(bool visible, string caption, System.Windows.Forms.DialogResult res, bool color)
    {
        Button2.Visible = visible;
        Button2.Text = caption;
        if (!color)
            ClassWindows.DefineGrayButton(Button2);
        ResButton2 = res;
    }
    public void SetButton2(bool visible)
    {
        Button2.Visible = visible;
    }

    public void SetButton3(bool visible, string caption, System.Windows.Forms.DialogResult res, bool color)
    {
        Button3.Visible = visible;
        Button3.Text = caption;
        if (!color)
            ClassWindows.DefineGrayButton(Button3);
        ResButton3 = res;
    }
    public void SetButton3(bool visible)
    {
        Button3.Visible = visible;
    }


    /// <summary>
    /// Each result stays DialogResult.None until the matching full SetButtonN call. Clicking such a
    /// button sets None and closes the form.
    /// </summary>
    System.Windows.Forms.DialogResult ResButton1 = default(System.Windows.Forms.DialogResult);
    System.Windows.Forms.DialogResult ResButton2 = default(System.Windows.Forms.DialogResult);
    System.Windows.Forms.DialogResult ResButton3 = default(System.Windows.Forms.DialogResult);

    private void Button3_Click(System.Object sender, System.EventArgs e)
    {
        // DialogResult is set before Close so that ShowDialog returns the stored value.
        DialogResult = ResButton3;
        Close();
    }
    private void Button2_Click(System.Object sender, System.EventArgs e)
    {
        DialogResult = ResButton2;
        Close();
    }
    private void Button1_Click(System.Object sender, System.EventArgs e)
    {
        DialogResult = ResButton1;
        Close();
    }
    //---------------------------------------------
}
