/*
 * Describes a school term by its date span; DateFrom and DateTo are required, while the creation
 * and update stamps may be null.
 */
using System;

namespace Syrenor.Zaldevex.Model {
  public class SchoolTerm {
    public long SchoolTermId { get; set; }
    public string Description { get; set; }
    public DateTime DateFrom { get; set; }
    public DateTime DateTo { get; set; }
    public DateTime? DateCreated { get; set; }
    public string CreatedBy { get; set; }
    public DateTime? LastUpdated { get; set; }
    public string UpdatedBy { get; set; }
  }
}
