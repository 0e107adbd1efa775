namespace Ixvevo.Bridge.Client.SDKs.CDXConnectorSDK
{
    /// <summary>
    /// This class is a helper class that contains all basic constants
    /// could be used inside the SDK
    /// </summary>
    internal class Constants
    {
        // Track major version to interface - initially set at 2 until GA
        public const string VER_FILE_VERSION_STR = "2.2.0.0";
      
        // Keys for JSON node
        public const string TASK_ID = "TaskID";
        /// <summary>
        /// Failure replies are written with the TASK_* keys, while ValidateJSONString reads the
        /// TEST_* keys under CORE_DATA.
        /// </summary>
        public const string TASK_NAME = "TaskName";
        public const string TASK_VERSION = "TaskVersion";
        public const string TEST_ID = "TestID";
        public const string TEST_NAME = "TestName";
        public const string CORE_DATA = "CoreData";     
        public const string TEST_VERSION = "TestVersion";
        public const string RETURN_CODE = "ReturnCode";
        public const string RETURN_MESSAGE = "ReturnMessage";
        public const string RESULT = "Result";
        public const string STATUS = "Status";     
        public const string RPCClientResult = "result";

    }
}
