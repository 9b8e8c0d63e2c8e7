/*
 * Mutable record of one requested operation: numeric type, request, id and five free-form text
 * parameters.
 */
using System;

namespace QUABEREL.Manager
{
	public class OperationToDo
	{
		public Int32 operationType;
		public string operationRequest;
		public string operationId;
		public string operationParameter1;
		public string operationParameter2;
		public string operationParameter3;
		public string operationParameter4;
		public string operationParameter5;

		/// <summary>
		/// Starts every string as empty rather than null and the type as 0.
		/// </summary>
		public OperationToDo()
		{
			this.operationType = 0;
			this.operationRequest = string.Empty;
			this.operationId = string.Empty;
			this.operationParameter1 = string.Empty;
			this.operationParameter2 = string.Empty;
			this.operationParameter3 = string.Empty;
			this.operationParameter4 = string.Empty;
			this.operationParameter5 = string.Empty;
		}	
	}
}
