/*
 * Plain holder for the five string fields of a device operation request.
 */
namespace Quaberel.DataCollectionIntelligence.Functions
{
    public class DeviceOperation
    {
        public string operationRequest {
            get;
            set;
        }
        public string operationId
        {
            get;
            set;
        }
        public string agentId
        {
            get;
            set;
        }
        public string pukCode
        {
            get;
            set;
        }
        public string operationParameter1
        {
            get;
            set;
        }
        /// <summary>
        /// Every property starts as an empty string, so a new instance has no null fields until a
        /// caller assigns one.
        /// </summary>
        public DeviceOperation()
        {
            operationRequest = "";
            operationId = "";
            agentId = "";
            pukCode = "";
            operationParameter1 = "";
        }
    }
}
