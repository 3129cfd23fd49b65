/*
 * Builds and runs one module tab of a project window. A user control filling the module page holds
 * a tab strip for document pages and a DockManager for side panels. Subclasses supply the panels
 * through CreatePanels, and each panel's content is built by PanelCtrl the first time that panel
 * is activated. Dock and document events go through handlers that refuse page or panel switches
 * while a drawing command runs, send project view notifications and keep focus flags in step. The
 * active panel, width and float size are saved under the container's registry key and read back
 * when panels are next created.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using HostServices;
using Microsoft.Win32;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using DevExpress.XtraTab.ViewInfo;
using DevExpress.XtraTreeList;
using ILStandardLIB;
using ILVSLib;
using Extensions;
using bririzoLib;
using Activatar;
using Licensing;
using exnLib;
using Notifications = ILVSLib.Notifications;

namespace drameNex
{
    public class ProjectModuleUI : IProjectModuleUI
    {
        /// <summary>
        /// Registry value name under which SetActivePanel stores the last active panel's name;
        /// subclasses read it back in CreatePanels to restore that panel.
        /// </summary>
        protected const string DockPanelActiveChild = "DockPanelActiveChild";

        protected ProjectUI       m_ProjectUI;
        protected ProjectPanel    m_ModulePanels;

        /// <summary>
        /// Base values mean no drawing mode, module or operation; subclasses override them.
        /// </summary>
        protected virtual DrawingOperationMode DrawingOperation      { get { return DrawingOperationMode.None; } }
        public    virtual lncModules   ModuleSpec            { get { return lncModules.None; } }
        public    virtual IOperationModeBase CurOperationModeBase { get { return null; } }
        public DevExpress.XtraTab.XtraTabPage ModulePage { get; set; }
        public toXtraTab                      DocsContainer
        {
            get { return m_DocsContainer; }
        }
        /// <summary>
        /// Assigned once in InitModuleDocsContainer during construction, so it is non-null once the
        /// constructor has run.
        /// </summary>
        private toXtraTab   m_DocsContainer = null;

        public bool IsDocking { get; set; }

        public virtual UserControl  DocumentCtrl { get { return null; } }
 
        protected IProjectDomainExt Proj             { get { return m_ProjectUI.Proj; } }
        protected DockManager       m_dmProj         = null;
        /// <summary>
        /// First root panel of the dock manager, or null before the manager exists or when no panel
        /// was added; panels docked as tabs share this root, and most handlers here return early
        /// when it is null.
        /// </summary>
        protected DockPanel         Container       { get { if (m_dmProj != null && m_dmProj.RootPanels.Count > 0) return m_dmProj.RootPanels[0]; else return null; } }

        /// <summary>
        /// Last panel passed to SetActivePanel: its name goes into the next CloseView notification,
        /// and it is re-activated when a switch is refused during drawing; cleared by
        /// OnCloseProject.
        /// </summary>
        private   DockPanel         m_PrevPanel      = null;

        /// <summary>
        /// Maps the container's active tab, or the container itself when nothing is tabbed, to the
        /// ProjectPanel member whose ToString matches exactly; e.g. a child named "Drawings" gives
        /// ProjectPanel.Drawings, and any unmatched name or a null Container gives None.
        /// </summary>
        public ProjectPanel         ActivePanel
        {
            get
            {
                if (Container != null)
                {
                    string   name      = Container.ActiveChild != null ? Container.ActiveChild.Name : Container.Name;

                    foreach (ProjectPanel panel in Enum.GetValues(typeof(ProjectPanel)))
                        if (panel.ToString() == name)
                            return panel;
                }

                return ProjectPanel.None;
            }
        }

        public virtual bool IsDrawing { get { return false; } }

        /// <summary>
        /// Fields must be set before Init, because CreatePanels reads m_ModulePanels and Proj.
        /// Since CreatePanels is virtual and runs from here, an override executes before the
        /// subclass constructor body.
        /// </summary>
        public ProjectModuleUI(ProjectUI projectUI, ProjectPanel modulePanels, XtraTabPage modulePage)
        {
            m_ProjectUI     = projectUI;
            m_ModulePanels  = modulePanels;
            this.ModulePage  = modulePage;

            // The page's Tag refers back to this module object.
            ModulePage.Tag   = this;

            Init();

            IsDocking        = false;
        }

        private void Init()
        {
            // Wrapper named after the page, so the docs tab strip is named from it too; e.g. page
            // "Mod2d" gives "ctrlProject_Mod2dDocs".
            UserControl ctrl        = new UserControl();
            ctrl.Name               = "ctrlProject_" + ModulePage.Name;
            ctrl.Dock               = DockStyle.Fill;

            ModulePage.Controls.Add(ctrl);

            // The tab strip is added first and the DockManager then uses the same control, with
            // its panels docking at the sides of the filled tab area.
            InitModuleDocsContainer(ctrl);
            InitDataContainer(ctrl);
        }

        private void InitModuleDocsContainer(UserControl ctrl)
        {
            this.m_DocsContainer                               = new toXtraTab();
            // Close buttons show on the active tab's header and on a hovered tab.
            this.DocsContainer.ClosePageButtonShowMode         = ClosePageButtonShowMode.InActiveTabPageHeaderAndOnMouseHover;
            this.DocsContainer.Dock                            = DockStyle.Fill;
            this.DocsContainer.Name                            = ctrl.Name + "Docs";
            this.DocsContainer.SelectedPageChanged            += new DevExpress.XtraTab.TabPageChangedEventHandler(this.docsContainer_SelectedPageChanged);
            this.DocsContainer.SelectedPageChanging           += new DevExpress.XtraTab.TabPageChangingEventHandler(this.docsContainer_SelectedPageChanging);
            this.DocsContainer.CloseButtonClick               += new EventHandler(this.docsContainer_CloseButtonClick);
            this.DocsContainer.Enter                          += new EventHandler(this.docsContainer_Enter);
            this.DocsContainer.Leave                          += new EventHandler(this.docsContainer_Leave);
            this.DocsContainer.Visible                         = true;

            ctrl.Controls.Add(this.DocsContainer);
        }

        /// <summary>
        /// Enter and Leave tell the main frame whether the selected document page holds focus.
        /// </summary>
        private void docsContainer_Enter(object sender, EventArgs e)
        {
            Proj.MainFrmOps.SetDocsContainerPageFocus(DocsContainer.SelectedTabPage, true);
        }

        private void docsContainer_Leave(object sender, EventArgs e)
        {
            Proj.MainFrmOps.SetDocsContainerPageFocus(DocsContainer.SelectedTabPage, false);
        }

        private void InitDataContainer(UserControl ctrl)
        {
            // Panel creation and width restore run between BeginUpdate and EndUpdate to batch
            // layout. The handlers are attached only afterwards, so activating panels inside
            // CreatePanels does not reach dmProj_ActivePanelChanged.
            m_dmProj                               = new DockManager(ctrl);
            m_dmProj.BeginUpdate();

            CreatePanels(m_ModulePanels);
            SetContainerWidth();

            m_dmProj.EndUpdate();

            m_dmProj.PopupMenuShowing             += dmProj_PopupMenuShowing;
            m_dmProj.StartDocking                 += dmProj_StartDocking;
            m_dmProj.EndDocking                   += dmProj_EndDocking;
            m_dmProj.EndSizing                    += dmProj_EndSizing;
            m_dmProj.ActivePanelChanged           += dmProj_ActivePanelChanged;

            // Applies the application flag for the auto-hide button to the container.
            ResetContainer();

        }

        /// <summary>
        /// Base adds no panels; an override adds them with AddPanel, after which Container is
        /// available.
        /// </summary>
        public virtual void CreatePanels(ProjectPanel projPanels)
        {
        }

        /// <summary>
        /// Returns the control to put into a panel on first activation; null makes SetActivePanel
        /// give up without activating the panel.
        /// </summary>
        protected virtual UserControl PanelCtrl(DockPanel panel)
        {
            return null;
        }

        /// <summary>
        /// Shows the container again if it was hidden, which undoes ModuleChanging hiding a
        /// floating container.
        /// </summary>
        public virtual void ModuleChanged(TabPageChangedEventArgs e)
        {
            if (Container != null)
                if (Container.Visibility == DockVisibility.Hidden)
                    Container.Show();
        }

        /// <summary>
        /// Returns false to veto leaving this module while a drawing command runs; otherwise a
        /// floating container is hidden so it does not remain over another module's page.
        /// </summary>
        public virtual bool ModuleChanging(TabPageChangingEventArgs e)
        {
            if (Proj.MainFrmOps.IsDrawing)
            {
                ilLIB.MsgBoxRsrc("NoPageChangeDuringCommandExecution", false);

                return false;
            }

            if (Container != null)
                if (Container.Dock == DockingStyle.Float)
                    Container.Hide();

            return true;
        }

        /// <summary>
        /// Writes each child's index into its Tag, replacing any previous Tag; e.g. three tabbed
        /// panels get 0, 1 and 2.
        /// </summary>
        protected void SaveOrder(DockPanel parentPanel)
        {
            for (int i = 0; i < parentPanel.Count; i++)
            {
                DockPanel curPanel = parentPanel[i];

                curPanel.Tag       = i;
            }
        }

        /// <summary>
        /// Case-insensitive name match over every panel of the manager; returns the first match, or
        /// null.
        /// </summary>
        public DockPanel GetPanel(string name)
        {
            foreach (DockPanel panel in m_dmProj.Panels)
                if (String.Compare(name, panel.Name, true) == 0)
                    return panel;

            return null;
        }


        /// <summary>
        /// Caption comes from the resource "&lt;name&gt;.Text", falls back to the name when empty,
        /// and is replaced by the application's DockPanelText mapping when that has the name.
        /// Floating and closing are turned off, so panels change only through docking or
        /// SetPanelVisibility. With a container, the panel becomes a tab in it; otherwise it docks
        /// left at width 550, which SetContainerWidth may replace with a stored width.
        /// </summary>
        protected DockPanel AddPanel(string name, DockPanel containerPanel)
        {
            DockPanel panel        = m_dmProj.AddPanel(DockingStyle.Left);
            panel.Name             = name;
            panel.Enter           += panel_Enter;
            panel.Text             = ilStandardLIB.RsrcMngr.rsrcGet(bririzoLibExt.RsrcMainFrmName, panel.Name + ".Text");
            if(String.IsNullOrEmpty(panel.Text))
                panel.Text         = name;

            string panelMappedText = "";
            if (AppSpec.Flags.DockPanelText != null && AppSpec.Flags.DockPanelText.TryGetValue(name, out panelMappedText))
                panel.Text         = panelMappedText;


            panel.Options.AllowFloating = false;
            panel.Options.ShowCloseButton = false;



            if (containerPanel != null)
                panel.DockAsTab(containerPanel);
            else
            {
                panel.Dock            = DockingStyle.Left;
                panel.Size            = new System.Drawing.Size(550, 50);
            }

            return panel;
        }

        /// <summary>
        /// Entering a panel activates the first IMainCtrl found in its control tree.
        /// </summary>
        private void    panel_Enter(object sender, EventArgs e)
        {
            IMainCtrl   ctrl   = ContainsMainCtrl(sender as Control);

            if (ctrl != null)
                ctrl.DoActivate();
        }

        /// <summary>
        /// Depth-first pre-order search: each child is tested, then searched into, before its next
        /// sibling; the starting control itself is not tested.
        /// </summary>
        private IMainCtrl ContainsMainCtrl(Control ctrl)
        {
            if (ctrl != null)
            {
                foreach (Control curCtrl in ctrl.Controls)
                {
                    if (curCtrl is IMainCtrl)
                        return curCtrl as IMainCtrl;

                    IMainCtrl cCtr = ContainsMainCtrl(curCtrl);
                    if (cCtr != null)
                        return cCtr;
                }
            }

            return null;
        }


        /// <summary>
        /// Walks up the parents to the nearest DockPanel and reports whether it is the container's
        /// active tab; false when there is no such ancestor or no Container.
        /// </summary>
        public bool IsOnActivePanel(Control ctrl)
        {
            while (ctrl != null)
            {
                if (ctrl is DockPanel)
                {
                    if (Container != null)
                        return Container.ActiveChild == ctrl as DockPanel;
                }

                ctrl = ctrl.Parent;
            }


            return false;

        }

        /// <summary>
        /// Returns null for a missing or hidden panel, and also when the panel already has content,
        /// since ctrl is only set when content is created here. In the second case the panel is
        /// still activated, so null does not always mean failure.
        /// </summary>
        protected UserControl SetActivePanel(DockPanel panel, bool setActive = true)
        {
            if (panel == null || panel.Visibility == DockVisibility.Hidden)
                return null;

            // Closes the previous view by name, or with an empty name when there was none.
            Notifications.NotificationsManager.SendNotification( new ProjectViewNotificationMessage(ProjectViewNotificationCode.CloseView, Proj.ProjGID, m_PrevPanel == null ? "" : m_PrevPanel.Name ));

            UserControl ctrl = null;

            // No child controls in the panel's first control means the panel has not been filled
            // yet.
            if (panel.Controls[0].Controls.Count == 0)
            {
                ctrl = PanelCtrl(panel);
                if (ctrl == null)
                    return null;

                Notifications.NotificationsManager.SendNotification( new ProjectViewNotificationMessage(ProjectViewNotificationCode.WaitCursor, Proj.ProjGID, null ));

                ctrl.Dock = DockStyle.Fill;
                panel.Controls.Add(ctrl);
            }

            Notifications.NotificationsManager.SendNotification(new ProjectViewNotificationMessage(ProjectViewNotificationCode.ActiveView, Proj.ProjGID, panel.Name));

            // dmProj_ActivePanelChanged passes false because the manager has already made the
            // panel active.
            if (setActive)
                m_dmProj.ActivePanel = panel;

            m_PrevPanel              = panel;

            // Persists the panel name so the next CreatePanels can restore it.
            if (panel != null && Container != null)
                ilStandardLIB.SaveSetting(Container.CtrlRegKey("Obletix"), DockPanelActiveChild, panel.Name, RegistryValueKind.String);

            return ctrl;
        }

        /// <summary>
        /// A switch during drawing is refused by re-activating the previous panel and showing a
        /// message.
        /// </summary>
        private void dmProj_ActivePanelChanged(object sender, ActivePanelChangedEventArgs e)
        {
            if (e.Panel == null)
                return;

            if (m_PrevPanel != e.Panel && IsDrawing)
            {
                m_dmProj.ActivePanel  = m_PrevPanel;

                ilLIB.MsgBoxRsrc("NoPageChangeDuringCommandExecution", false);
                return;
            }

            SetActivePanel(e.Panel, false);
            // Refreshes the buttons, then focuses the first TreeList in the panel, if any.
            Notify.SetButtons(Proj.ProjGID);

            (LocateChildControl(e.Panel, typeof(TreeList)))?.Focus();
        }


        /// <summary>
        /// Removes the dock menu's Float item by matching its localized caption, in line with
        /// AllowFloating being off for every panel.
        /// </summary>
        private void dmProj_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            DockManagerResXLocalizer localizer   = new DockManagerResXLocalizer();
            DXMenuItem               cntrMenu    = e.Menu.Items.Where(x => x.Caption == localizer.GetLocalizedString(DockManagerStringId.MenuItemFloat)).FirstOrDefault();

            if (cntrMenu != null)
                e.Menu.Items.Remove(cntrMenu);
        }

        /// <summary>
        /// Stores the float size as text, or the width or height as a DWORD depending on the dock
        /// side; SetContainerWidth and SetContainerFloatSize read the width and float size back.
        /// </summary>
        private void dmProj_EndSizing(object sender, EndSizingEventArgs e)
        {
            if (Container == null)
                return;

            if (e.Panel.Dock == DockingStyle.Float)
                ilStandardLIB.SaveSetting(Container.CtrlRegKey("Obletix"), ilLIB.FloatSize, e.Panel.FloatSize.ToString(), RegistryValueKind.String);
            else if (e.Panel.Dock == DockingStyle.Left || e.Panel.Dock == DockingStyle.Right)
                ilStandardLIB.SaveSetting(Container.CtrlRegKey("Obletix"), ilLIB.DockPanelWidth, e.Panel.Width, RegistryValueKind.DWord);
            else if (e.Panel.Dock == DockingStyle.Top || e.Panel.Dock == DockingStyle.Bottom)
                ilStandardLIB.SaveSetting(Container.CtrlRegKey("Obletix"), ilLIB.DockPanelHeight, e.Panel.Height, RegistryValueKind.DWord);
        }


        /// <summary>
        /// Tabbed panels cannot be dragged, and an auto-hidden panel is made visible before the
        /// drag. IsDocking is set even when the drag is cancelled.
        /// </summary>
        private void dmProj_StartDocking(object sender, DockPanelCancelEventArgs e)
        {
            if (e.Panel.IsTab)
                e.Cancel = true;
            else if (e.Panel.Visibility == DockVisibility.AutoHide)
                e.Panel.Visibility = DockVisibility.Visible;

            if (!e.Cancel)
                SetContainerFloatSize();

            IsDocking = true;
        }

        private void dmProj_EndDocking(object sender, EndDockingEventArgs e)
        {
            SetContainerFloatSize();

            IsDocking = false;
        }



        private void ResetContainer()
        {
            if (Container != null)
            {
                Container.Options.ShowAutoHideButton      = ilLIB.AppFlags.ShowAutoHideButton;
            }
        }

        /// <summary>
        /// A stored width of 0, the default when nothing is stored, keeps the current width.
        /// </summary>
        public void  SetContainerWidth()
        {
            if (Container != null)
            {
                int buf = (int)ilStandardLIB.ReadSetting(Container.CtrlRegKey("Obletix"), ilLIB.DockPanelWidth, 0, RegistryValueKind.DWord );
                if (buf > 0)
                    Container.Width         = buf;
            }
        }

        /// <summary>
        /// Reads the float size written by dmProj_EndSizing; Size.ToString gives e.g. "{Width=300,
        /// Height=200}", which becomes "Width=300;Height=200" before the two tokens are parsed. Any
        /// failure leaves the float form's size as it was.
        /// </summary>
        private void SetContainerFloatSize()
        {
            if (Container == null || Container.FloatForm == null)
                return;

            try
            {
                string buf  = (string)ilStandardLIB.ReadSetting(Container.CtrlRegKey("Obletix"), ilLIB.FloatSize, "", RegistryValueKind.String);
                if (!String.IsNullOrEmpty(buf))
                {
                    buf     = buf.Replace(" ", "").Replace("{", "").Replace("}", "").Replace(",", ";");
                    Container.FloatForm.Width  = buf.ReadToken("Width", ";").toInt(false);
                    Container.FloatForm.Height = buf.ReadToken("Height", ";").toInt(false);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Depth-first search for the first descendant of the given type or a derived type; the
        /// parent itself is not tested.
        /// </summary>
        private Control LocateChildControl(System.Windows.Forms.Control parent, Type controlType)
        {
            foreach (Control ctrl in parent.Controls)
            {
                 if (controlType.IsInstanceOfType(ctrl))
                    return ctrl;
                Control child = LocateChildControl(ctrl, controlType);
                if (child != null)
                    return child;
             }

            return null;
        }


        /// <summary>
        /// Cancels a document tab switch while a drawing command runs.
        /// </summary>
        private void docsContainer_SelectedPageChanging(object sender, TabPageChangingEventArgs e)
        {
            if (Proj.MainFrmOps.IsDrawing)
            {
                ilLIB.MsgBoxRsrc("NoPageChangeDuringCommandExecution", false);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The old page loses focus, and the new page is marked focused only if DocumentCtrl is the
        /// active control of the main form. The buttons, the ActivateDocView notification and the
        /// DocPageChanged hook follow.
        /// </summary>
        private void docsContainer_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            if (Proj != null)
            {
                if (e.PrevPage != null)
                    Proj.MainFrmOps.SetDocsContainerPageFocus(e.PrevPage, false);

                if (e.Page != null)
                    Proj.MainFrmOps.SetDocsContainerPageFocus(e.Page, ilLIB.IsActiveControl(DocumentCtrl, Proj.MainFrmOps.MainFrm as Form));

                Notify.SetButtons(Proj.ProjGID);

                Notifications.NotificationsManager.SendNotification(new ProjectViewNotificationMessage(ProjectViewNotificationCode.ActivateDocView, Proj.ProjGID, null ));

                DocPageChanged(e.PrevPage, e.Page);


            }
        }

        /// <summary>
        /// Hook for subclasses; the base does nothing.
        /// </summary>
        protected virtual void DocPageChanged(XtraTabPage prevPage, XtraTabPage currentPage)
        {

        }

        /// <summary>
        /// The close is refused with a message while drawing.
        /// </summary>
        private void docsContainer_CloseButtonClick(object sender, EventArgs e)
        {
            if (Proj.MainFrmOps.IsDrawing)
            {
                ilLIB.MsgBoxRsrc("TerminateCommandBeforeClosingDrawing", false);
                return;
            }

            ClosePageButtonEventArgs ce = e as ClosePageButtonEventArgs;

            CloseDocPage(ce.Page as XtraTabPage);
        }


        /// <summary>
        /// Closes only pages hosting an IMainCtrl, sending ClosingDrawing before and ClosedDrawing
        /// after the close and resetting buttons with an empty project id. Returns false for null
        /// or other pages, which stay open.
        /// </summary>
        public bool CloseDocPage(XtraTabPage tp)
        {
            if (tp == null)
                return false;

            ContainerControl  ctrl  = DocsContainer.FormInTabPage(tp);
            if (ctrl is IMainCtrl)
            {
                Notifications.NotificationsManager.SendNotification(new SheetNotificationMessage(DrawingNotificationCode.ClosingDrawing, Proj.ProjGID, new SheetSpecNtfMsg() { DocCtrl = ctrl as IMainCtrl }) );
                
                DocsContainer.CloseForm(tp);

                Notifications.NotificationsManager.SendNotification(new SheetNotificationMessage(DrawingNotificationCode.ClosedDrawing, Proj.ProjGID,  new SheetSpecNtfMsg() { DocCtrl = ctrl as IMainCtrl }) );

                Notify.SetButtons(Guid.Empty);
                
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// The scan restarts at 0 after each close because closing shifts page indexes; e.g. [A
        /// main, B other, C main]: A closes, then B is skipped and C closes, then B is skipped and
        /// the loop ends. Pages without an IMainCtrl remain.
        /// </summary>
        public void CloseDocPages()
        {
            if (DocsContainer == null)
                return;

            int i = 0;
            while (i < DocsContainer.TabPages.Count)
            {
                ContainerControl  ctrl  =DocsContainer.FormInTabPage( DocsContainer.TabPages[i]);
                if (ctrl is IMainCtrl)
                {
                    DocsContainer.CloseForm(DocsContainer.TabPages[i]);
                    i = 0;
                }
                else
                    i++;
            }
        }

        /// <summary>
        /// Detaches the dock handlers, removes all panels, detaches the form and disposes the
        /// manager; DoEvents then processes pending window messages.
        /// </summary>
        public void OnCloseProject()
        {
            m_PrevPanel = null;

            if (m_dmProj != null)
            {
                m_dmProj.PopupMenuShowing      -= dmProj_PopupMenuShowing;

                m_dmProj.StartDocking          -= dmProj_StartDocking;
                m_dmProj.EndDocking            -= dmProj_EndDocking;
                m_dmProj.EndSizing             -= dmProj_EndSizing;

                m_dmProj.Clear();
                m_dmProj.Form = null;
                m_dmProj.Dispose();

                Application.DoEvents();
            }
        }

        public virtual bool DoDocEvent(KeyEventArgs e)
        {
            return false;
        }

        /// <summary>
        /// Shows or hides panels named after the given member, then re-activates the panel that was
        /// active before, or null when ActivePanel was None.
        /// </summary>
        public void SetPanelVisibility(ProjectPanel panel, bool isVisible)
        {
            m_dmProj.BeginUpdate();

            ProjectPanel      aPanel     = ActivePanel;
            DockPanel         selPanel   = null;
            
            foreach (DockPanel curPanel in m_dmProj.Panels)
            {
                if (curPanel.Name == panel.ToString())
                    curPanel.Visibility = isVisible ? DockVisibility.Visible : DockVisibility.Hidden;

                if (curPanel.Name == aPanel.ToString())
                    selPanel            = curPanel;
            }

            m_dmProj.ActivePanel        = selPanel;

            m_dmProj.EndUpdate();
        }

    }
}
