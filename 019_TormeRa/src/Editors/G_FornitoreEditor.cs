/*
 * Abstract, memberless base tying the generic editor control to Fornitore entities keyed by Guid.
 */
using System;

namespace TormeRa.Editors
{
    [System.ComponentModel.ToolboxItem(false)]
    public abstract class G_FornitoreEditor : BaseEditorControl<TormeRa.Model.Anagrafiche.Fornitore, Guid>
    {
    }

}
