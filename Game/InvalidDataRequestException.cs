/*
 * Exception for a request to a data form that has no entry for the given id; its message names
 * both.
 */
using System;

//  下面是抛出的异常

public class InvalidDataRequestException : Exception
{
	protected const string exceptionMessageFormat = "DataForm {0} DO NOT have data {1}";
	
	public InvalidDataRequestException(ASteinDataForm form, int requestId) : base(string.Format(exceptionMessageFormat, form.ToString(), requestId)) {} 

}
