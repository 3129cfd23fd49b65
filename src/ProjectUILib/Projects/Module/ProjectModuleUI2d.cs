/*
 * A 2D module that creates up to three panels, with Drawings standing alone and WaitingPoints and
 * VertAxisPanel tabbed into it when it exists. Panel visibility depends on the project type. The
 * last active panel is restored from the registry, and if none is active afterwards a fallback
 * order applies. Panel contents come from project mediator actions.
 */
using System;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraTab;
using HostServices;
using bririzoLib;
using ILVSLib;
using ILStandardLIB;
using Activatar;
using Licensing;
using Microsoft.Win32;
using exnLib;


namespace drameNex
{
    public class ProjectModuleUI2d : ProjectModuleMsrmnts2dUI
    {
        protected override DrawingOperationMode DrawingOperation    { get { return DrawingOperationMode.su2d; } }


        public override lncModules    ModuleSpec { get { return lncModules.uiRibbon2D; } }

        public ProjectModuleUI2d(ProjectUI projectUI, ProjectPanel modulePanels, XtraTabPage modulePage)
            : base(projectUI, modulePanels, modulePage)
        {
        }

        /// <summary>
        /// None means using the module's own panel set. WaitingPoints also needs the licensed
        /// feature and the application flag. Without Drawings, the other panels get a null
        /// container and dock left on their own.
        /// </summary>
        public override void CreatePanels(ProjectPanel projPanels)
        {
            if (projPanels == ProjectPanel.None)
                projPanels      = m_ModulePanels;

            DockPanel   pPanel    = ProjectPanelsLib.PanelExists(projPanels, ProjectPanel.Drawings)   ? AddPanel(ProjectPanel.Drawings.ToString(), null)  : null;
            DockPanel   pWpPanel  = LicenseController.FeatureSupported(LicenseController.WPs) && ilLIB.AppFlags.EnableWPs && ProjectPanelsLib.PanelExists(projPanels, ProjectPanel.WaitingPoints) 
                                                                                                        ? AddPanel(ProjectPanel.WaitingPoints.ToString(), pPanel)
                                                                                                        : null;
            DockPanel   pVPPanel  = ProjectPanelsLib.PanelExists(projPanels, ProjectPanel.VertAxisPanel) ? AddPanel(ProjectPanel.VertAxisPanel.ToString(), pPanel) : null;
                        
            // Container stays null when no panel was added.
            if (Container == null)
                return;

            SaveOrder(Container);

            // WaitingPoints shows only in zeroIteration projects and VertAxisPanel only in
            // iteration projects; SetActivePanel skips hidden panels.
            if (pWpPanel != null)
                pWpPanel.Visibility     = Proj.ProjType == ProjectType.zeroIteration ? DockVisibility.Visible : DockVisibility.Hidden;

            if (pVPPanel != null)
                pVPPanel.Visibility     = Proj.ProjType == ProjectType.iteration     ? DockVisibility.Visible : DockVisibility.Hidden;

            // A stored name that matches no created panel leaves panel null, which SetActivePanel
            // ignores.
            string   cName      = (string)ilStandardLIB.ReadSetting(Container.CtrlRegKey("Obletix"), DockPanelActiveChild, "", RegistryValueKind.String);
            if (!String.IsNullOrEmpty(cName))
            {
                DockPanel           panel     = null;
                if (cName == ProjectPanel.WaitingPoints.ToString())
                    panel                     = pWpPanel;
                else if (cName == ProjectPanel.Drawings.ToString())
                    panel                     = pPanel;
                else if (cName == ProjectPanel.VertAxisPanel.ToString())
                    panel                     = pVPPanel;

                SetActivePanel(panel);
            }
            
            // Fallback order is WaitingPoints, VertAxisPanel, then Drawings; e.g. in an iteration
            // project WaitingPoints is hidden and gives null, so VertAxisPanel is tried. Because
            // these panels are still empty, a non-null result means the panel was filled and
            // activated.
            if (m_dmProj.ActivePanel == null)
                if (SetActivePanel(pWpPanel) == null)
                    if (SetActivePanel(pVPPanel) == null)
                        SetActivePanel(pPanel);
        }

        /// <summary>
        /// Each panel name maps to one mediator action, and a result that is not a UserControl
        /// becomes null; any other name goes to ThrowExceptionSNH.
        /// </summary>
        protected override System.Windows.Forms.UserControl PanelCtrl(DockPanel panel)
        {
            System.Windows.Forms.UserControl  ctrl = null;

            if (panel.Name == ProjectPanel.Drawings.ToString())
                ctrl = Proj.MdtrExec(ProjMdtrActions.prjPanelDwgs) as System.Windows.Forms.UserControl;
            else if (panel.Name == ProjectPanel.WaitingPoints.ToString())
                ctrl = Proj.MdtrExec(ProjMdtrActions.prjPanelWpnts) as System.Windows.Forms.UserControl;
            else if (panel.Name == ProjectPanel.VertAxisPanel.ToString())
                ctrl = Proj.MdtrExec(ProjMdtrActions.prjPanelVertAxis) as System.Windows.Forms.UserControl;
            else 
                ilLIB.ThrowExceptionSNH("Wrong panel");

            return ctrl;
        }

    }
}
