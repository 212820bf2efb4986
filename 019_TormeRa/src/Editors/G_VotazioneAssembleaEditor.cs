/*
 * Declares an abstract editor control for AssembleaVotazione entities keyed by Guid, hidden from
 * the designer toolbox, adding nothing to BaseEditorControl.
 */
using TormeRa.Controls;
using TormeRa.Model;
using System;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System.Windows.Forms;
using Core = TormeRa.Core;
using TormeRa.Utils;
using TormeRa.Model.Assemblee;

namespace TormeRa.Editors
{
    [System.ComponentModel.ToolboxItem(false)]
    public abstract class G_VotazioneAssembleaEditor : BaseEditorControl<AssembleaVotazione, Guid>
    {
    }
}
