/*
 * Edits the project's measurement parameters. LoadData copies the global parameter table and
 * overlays it with the values stored in the project row as a ';'-separated list of MPNo=value
 * pairs. The form edits that copy, and SaveChanges writes the list back into the row before the
 * base save.
 */
using System;
using System.Data;
using System.Windows.Forms;

using ILVSLib;
using HostServices;

using bririzoLib;
using bririzoProject;
using ILStandardLIB;
using ILVSLib.Notifications;

namespace drameNex
{
    public class EditProjectParametersAction : ProjectAction
    {
        public EditProjectParametersAction(Guid operationId, IProjectDomainExt proj)
            : base(operationId, proj)
        {
        }

        public override bool PerformAction(object prms)
        {
            LoadData();
            using (MeasurementParamsFrm frm = new MeasurementParamsFrm(this))
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    SaveChanges();
                    NotificationsManager.SendNotification(new ProjectDomainNotificationMessage(ProjectDomainNotificationCode.ProjectDataChanged, Proj.ProjGID, null));
                }
                ReleaseLocks();
            }
            return true;
        }

        public DataTable ProjectParameters { get; set; }

        public override DataItem[] ActionItems
        {
            get { return new DataItem[] { DataItem.Project }; }
        }
        public override string[] ItemsCode
        {
            get
            {
                return new string[] { Proj.ProjGID.ToString() };
            }
        }

        /// <summary>
        /// Working on a copy leaves the global table untouched. Only rows whose MPNo appears in the
        /// stored string get a project value; the others keep the copied defaults.
        /// </summary>
        public override void LoadData()
        {
            base.LoadData();

            //Ana Veri Form daki parametreler Varsayılanlar tablosundanm ok projedekiler projden getiriliyor.

            string s = ilLIB.Num2View(m_Dataset.Tables[0].Rows[0][ProjDBCols.ProjMeasurementParams].ToString());
            ProjectParameters = Program.BririzoLib.MeasurementsParams.Copy();

            // Each pass takes one pair off the front of s. For '3=2.5;7=' the first pass sets MPNo
            // 3 to '2.5'; the second finds MPNo 7 with an empty value and stores DBNull. A number
            // that matches no row, or more than one, is skipped.
            while (s != "")
            {
                string token = ilStandardLIB.StrUpToToken(ref s, ";");
                DataRow[] lrow = ProjectParameters.Select(string.Format("MPNo = {0}", ilStandardLIB.StrUpToToken(ref token, "=")));
                if (lrow.Length == 1)
                    if (token != "")
                        lrow[0][MSRMNTS_DBCols.MPValue] = token;
                    else
                        lrow[0][MSRMNTS_DBCols.MPValue] = DBNull.Value;
            }
        }

        /// <summary>
        /// Every row of ProjectParameters is written, including rows that still hold defaults.
        /// Num2Calc is applied to the whole string before it replaces the stored value.
        /// base.SaveChanges runs last so it saves the updated row.
        /// </summary>
        public override void SaveChanges()
        {
            string s = "";
            foreach (DataRow lrow in ProjectParameters.Rows)
                s = ilLIB.WriteToken(lrow["MPNo"].ToString(), s, lrow["MPValue"].ToString(), ";");

            m_Dataset.Tables[0].Rows[0]["ProjMeasurementParams"] = ilLIB.Num2Calc(s);
            base.SaveChanges();
        }
    }
}
