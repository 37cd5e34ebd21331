/*
 * Plain data record for a payment type: code, description, optional sort order, deletion flag and
 * audit fields, plus two fixed code constants; nothing here checks that PaymentTypeCode holds
 * either constant.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Syrenor.Lib.Common.Extensions;

namespace Syrenor.Zaldevex.Model
{
    public class BdPaymentType
    {
        #region Properties

        public const string PaymentTypeCodeFee = "FEE";
        public const string PaymentTypeCodeLost = "LOST";

        public string PaymentTypeCode { get; set; }
        public string Description { get; set; }
        public short? SortOrder { get; set; }
        public bool DeletedInd { get; set; }
        public DateTime? DateCreated { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? LastUpdated { get; set; }
        public string UpdatedBy { get; set; }
        #endregion
    }
}
