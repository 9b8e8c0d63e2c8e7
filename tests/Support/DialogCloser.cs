using System;
using System.Linq;
using System.Windows.Forms;

namespace Quaberel.Tests.Support;

/// <summary>
/// While the Agent window opens, closes with OK any modal message the window raises on the same
/// thread (e.g. a server that answered late), so that a test fails on its asserts instead of
/// waiting on a dialog nobody answers.
/// </summary>
public sealed class DialogCloser : IDisposable
{
    private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 500 };

    public DialogCloser()
    {
        timer.Tick += (s, e) =>
        {
            foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                open.DialogResult = DialogResult.OK;
        };
        timer.Start();
    }

    public void Dispose() => timer.Dispose();
}
