/*
 * Saves and restores the layouts of DevExpress components on a form. EndInit runs once at runtime
 * and collects the form's layout-serializable components and controls into _properties, each with
 * a LayoutKey, skipping bar managers and, among child controls, layout controls. It then hooks the
 * form's Load and FormClosing events. On Load the keys are refreshed and LoadLayouts runs with the
 * form name. On FormClosing, SaveLayouts stores each layout under that name and key. ResetLayout
 * and ResetAllLayouts reload stored default layouts, and grid views get a context-menu item that
 * resets their grid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Reflection;
using TormeRa.Core.Logging;
using DevExpress.Utils.Serializing;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;

namespace TormeRa.Components
{
    /// <summary>
    /// Generic class to handle forms layouts.
    /// </summary>
    public partial class GenericLayoutManager : Component, ISupportInitialize
    {
        private static readonly ILog Log = LogProvider.GetCurrentClassLogger();
        /// <summary>
        /// Keyed by the registered component or control object itself, each value being its
        /// LayoutProperties; this class fills it only through EnsurePropertiesExists.
        /// </summary>
        protected Hashtable _properties;

        /// <summary>
        /// Set once EndInit finishes, so later EndInit calls cannot attach the form handlers a
        /// second time.
        /// </summary>
        private bool _initComplete;

        public GenericLayoutManager()
        {
            _properties = new Hashtable();
        }

        public GenericLayoutManager(IContainer parent) : this()
        {
            parent.Add(this);
        }

        /// <summary>
        /// Form that EndInit scans; at design time the Site setter fills it, and EndInit registers
        /// nothing unless it holds a Form.
        /// </summary>
        public System.Windows.Forms.ContainerControl ContainerControl { get; set; }

        /// <summary>
        /// Event that takes place when the grids columns layout is loaded.
        /// </summary>
        public event EventHandler<EventArgs> LayoutsLoaded;

        /// <summary>
        /// When sited in a designer, takes the designer host's root component as ContainerControl;
        /// a root that is not a ContainerControl leaves it null, while no site or no host leaves it
        /// unchanged.
        /// </summary>
        public override ISite Site
        {
            set
            {
                base.Site = value;

                if (value == null)
                {
                    return;
                }

                var host = value.GetService(typeof(IDesignerHost)) as IDesignerHost;
                if (host == null)
                {
                    return;
                }

                var control = host.RootComponent;
                ContainerControl = control as System.Windows.Forms.ContainerControl;
            }
        }

        /// <summary>
        /// Creates and stores an empty entry (blank LayoutKey, empty DefaultLayout) on first
        /// request, so callers can set fields without a null check.
        /// </summary>
        protected LayoutProperties EnsurePropertiesExists(object key)
        {
            var props = (LayoutProperties)_properties[key];
            if (props == null)
            {
                props = new LayoutProperties();
                _properties[key] = props;
            }

            return props;
        }

        /// <summary>
        /// Gets all the child controls that inherit from the given T
        /// </summary>
        protected static IEnumerable<T> Controls<T>(System.Windows.Forms.Control control) where T : class
        {
            // Depth-first and pre-order: a matching child is yielded before its descendants, and
            // the starting control itself is never yielded.
            foreach (System.Windows.Forms.Control child in control.Controls)
            {
                var t = child as T;
                if (t != null)
                {
                    yield return t;
                }

                if (child.HasChildren)
                {
                    foreach (var innerChild in Controls<T>(child))
                    {
                        yield return innerChild;
                    }
                }
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            if (DesignMode)
            {
                return;
            }

            if (_initComplete)
            {
                return;
            }

            if (!(ContainerControl is System.Windows.Forms.Form))
            {
                return;
            }

            System.Windows.Forms.Form form = ContainerControl as System.Windows.Forms.Form;

            // Grids are forced to initialize first, so their views exist before the scan below
            // walks ViewCollection.
            foreach (var supports in Controls<GridControl>(form))
            {
                supports.ForceInitialize();
            }

            // Properties associated with components
            var container = form.GetContainerControl();
            // Reads the form's private components field by reflection; if the type has no such
            // field, or the field holds no IContainer, this step is skipped.
            var fields = container.GetType().GetField("components", BindingFlags.Instance | BindingFlags.NonPublic);

            if (fields != null)
            {
                var components = fields.GetValue(container);
                if (components is IContainer)
                {
                    var supportsXtraSerializer =
                        (components as IContainer).Components.OfType<ISupportXtraSerializer>();
                    foreach (ISupportXtraSerializer control in supportsXtraSerializer)
                    {
                        if (!(control is BarManager))
                        {
                            // Components outside the control tree are keyed by full type name, so
                            // two components of the same type share one key.
                            EnsurePropertiesExists(control).LayoutKey = control.GetType().FullName;
                        }
                    }
                }
            }

            // Runs before the Count test below, so controls found here also decide whether the
            // Load and FormClosing handlers are attached.
            ConfigurePropertiesISupportXtraSerializerForm(form);

            if (_properties.Count > 0)
            {
                // Rescanning on Load picks up controls created after EndInit; existing keys stay
                // because only blank keys are filled. LayoutsLoaded is raised with null arguments.
                form.Load += (s, e) =>
                {
                    ConfigurePropertiesISupportXtraSerializerForm(form);
                    LoadLayouts(form.Name);

                    LayoutsLoaded?.Invoke(this, null);
                };

                form.FormClosing += (s, e) =>
                {
                    SaveLayouts(form.Name);
                };
            }

            _initComplete = true;
        }

        private void ConfigurePropertiesISupportXtraSerializerForm(System.Windows.Forms.Form form)
        {
            foreach (ISupportXtraSerializer control in Controls<ISupportXtraSerializer>(form))
            {
                // A grid whose Tag reads doNotStoreLayout is skipped entirely, getting neither a
                // key nor a reset menu item.
                if (!(control is BarManager) && !(control is LayoutControl))
                {
                    if (control is GridControl)
                    {
                        GridControl grid = control as GridControl;

                        if (grid.Tag == null || grid.Tag.ToString() != "doNotStoreLayout")
                        {
                            var gridProperties = EnsurePropertiesExists(control);
                            if (string.IsNullOrWhiteSpace(gridProperties.LayoutKey))
                            {
                                // A key set earlier, such as the type name from the components
                                // scan, is kept; only a blank key is replaced by the control's
                                // path.
                                gridProperties.LayoutKey = GetControlName((System.Windows.Forms.Control)control);
                            }

                            for (var i = 0; i < grid.ViewCollection.Count; i++)
                            {
                                var view = grid.ViewCollection[i];
                                if (view is GridView)
                                {
                                    var gridView = view as GridView;
                                    // The Tag may hold several '|'-separated flags, so
                                    // "x|doNotAddResetLayout" also suppresses the item. Only
                                    // GridView views get it, and it resets the whole grid, not
                                    // just that view.
                                    if (gridView.Tag == null || !(gridView.Tag.ToString().Split(new[] { '|' }).Contains("doNotAddResetLayout")))
                                    {
                                        TormeRa.Utils.GridUtils.AddContextMenuItem(gridView,
                                            "Ripristina Layout", (sender, args) =>
                                            {
                                                ResetLayout(grid);
                                            }, Icons16.reset_layout);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        var properties = EnsurePropertiesExists(control);
                        if (string.IsNullOrWhiteSpace(properties.LayoutKey))
                        {
                            properties.LayoutKey = GetControlName((System.Windows.Forms.Control)control);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the path from the top-level parent down, using the type name for unnamed controls
        /// and ending in a dot. For grid gridMain in an unnamed Panel on form FrmOrders:
        /// "gridMain.", then "Panel.gridMain.", then "FrmOrders.Panel.gridMain.".
        /// </summary>
        private string GetControlName(System.Windows.Forms.Control control)
        {
            System.Windows.Forms.Control parent = control;
            string result = string.Empty;

            while (parent != null)
            {
                result = (string.IsNullOrWhiteSpace(parent.Name) ? parent.GetType().Name : parent.Name) + "." + result;
                parent = parent.Parent;
            }

            return result;
        }

        /// <summary>
        /// Resets the layout of all the controls back to their default.
        /// </summary>
        public void ResetAllLayouts()
        {
            // Entries whose key is not ISupportXtraSerializer are skipped; a failing load is not
            // caught here and ends the loop.
            foreach (DictionaryEntry item in _properties)
            {
                var control = item.Key as ISupportXtraSerializer;
                if (control != null)
                {
                    var props = item.Value as LayoutProperties;
                    LayoutUtils.LoadLayout(control, props.DefaultLayout);
                }
            }
        }

        public void SaveLayouts(string containerName)
        {
            try
            {
                // Any exception ends the loop, leaving later entries unsaved, and is logged
                // instead of thrown.
                foreach (DictionaryEntry item in _properties)
                {
                    var props = item.Value as LayoutProperties;
                    var control = item.Key as ISupportXtraSerializer;
                    if (control != null)
                    {
                        LayoutUtils.SaveLayout(control, containerName, props.LayoutKey);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.ErrorException("SaveLayouts", ex);
            }
        }

        public void ResetLayout(ISupportXtraSerializer control)
        {
            if (_properties.ContainsKey(control))
            {
                var props = _properties[control] as LayoutProperties;
                if (props != null)
                {
                    LayoutUtils.LoadLayout(control, props.DefaultLayout);
                }
            }
        }

        /// <summary>
        /// LayoutKey names the stored layout; DefaultLayout holds the serialized layout that the
        /// reset methods load back.
        /// </summary>
        protected class LayoutProperties
        {
            public string LayoutKey;

            public byte[] DefaultLayout;

            public LayoutProperties()
            {
                LayoutKey = "";
                DefaultLayout = new byte[0];
            }
        }

    }
}
