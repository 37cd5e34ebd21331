/*
 * Carries an outcome for a loan step: a message, whether to continue, a reason, and the person,
 * loan and due date concerned.
 */
using System;

namespace Syrenor.Zaldevex.Model
{
	public class TransResult
	{
		public TransResult()
		{
		}
		
		public string Message { get; set; }
		public bool OkToContinue { get; set; }
		public TransReason TransReason { get; set; }
		public long PersonId { get; set; }
		public long TrnId { get; set; }
		public DateTime? DueDate { get; set; }
	}
}
