using System;
using System.Collections;
using System.Net;
using Infragistics.Win.UltraWinGrid;

namespace QUABEREL.Agent
{
    /// <summary>
    /// Method run through Control.BeginInvoke once the grid has finished its current event.
    /// </summary>
    public delegate void InvokeDelegate();

    /// <summary>
    /// Operation types the Manager runs from the operations table (1 full scan of all devices, 7
    /// check of the link to the server).
    /// </summary>
    public enum OperationType
    {
        OPERATION_TYPE_SCAN_NOW = 1,
        OPERATION_TYPE_TEST_CLIENT = 7
    }

    /// <summary>
    /// Scan methods as the server stores them (AppMethod: networkRange 0, networkBroadcast 1).
    /// </summary>
    public enum TypeMethod
    {
        METHOD_RANGE = 0,
        METHOD_BROADCAST = 1
    }

    /// <summary>
    /// SchedulerType numbers of the Schedulers table, in the order discovery, meters, supplies,
    /// parts, alerts, updates.
    /// </summary>
    public enum TypeScheduler
    {
        SchedulerType_DiscoveryActivity = 1,
        SchedulerType_MetersScanning = 2,
        SchedulerType_InkSupplies = 3,
        SchedulerType_Parts = 4,
        SchedulerType_Alerts = 5,
        SchedulerType_Updates = 6
    }

    /// <summary>
    /// Sort order of the From and To columns: IP addresses by their numeric value, before host
    /// names, which sort as text.
    /// </summary>
    public class ClassCollectionOrder : IComparer
    {
        public int Compare(object x, object y)
        {
            string sX = Convert.ToString(x is UltraGridCell cellX ? cellX.Value : x);
            string sY = Convert.ToString(y is UltraGridCell cellY ? cellY.Value : y);
            bool isIpX = IPAddress.TryParse(sX, out IPAddress ipX);
            bool isIpY = IPAddress.TryParse(sY, out IPAddress ipY);
            if (isIpX && isIpY)
            {
                byte[] bX = ipX.GetAddressBytes();
                byte[] bY = ipY.GetAddressBytes();
                for (int i = 0; i < Math.Min(bX.Length, bY.Length); i++)
                {
                    if (bX[i] != bY[i]) return bX[i].CompareTo(bY[i]);
                }
                return bX.Length.CompareTo(bY.Length);
            }
            if (isIpX != isIpY) return isIpX ? -1 : 1;
            return string.Compare(sX, sY, StringComparison.OrdinalIgnoreCase);
        }
    }

    public partial class FormAgent
    {
        /// <summary>
        /// Start pages, in the order of the start argument Startup=Information|Communication|
        /// Parameters|Schedulers|Service.
        /// </summary>
        public enum PageView
        {
            Information = 0,
            Communication = 1,
            Configuration = 2,
            Scheduling = 3,
            Service = 4
        }
    }
}

namespace QUABEREL.Agent
{
    partial class FormSnmp
    {
        /// <summary>
        /// Control.DeviceDpi (.NET 4.7) is missing from Mono's WinForms: the screen's DPI.
        /// </summary>
        private new int DeviceDpi
        {
            get { using (Graphics g = CreateGraphics()) return (int)g.DpiX; }
        }
    }
}

namespace QUABEREL.Agent.Messages
{
    partial class MessageYesNo
    {
        /// <summary>
        /// Control.DeviceDpi (.NET 4.7) is missing from Mono's WinForms: the screen's DPI.
        /// </summary>
        private new int DeviceDpi
        {
            get { using (Graphics g = CreateGraphics()) return (int)g.DpiX; }
        }
    }
}
