/*
 * Wraps protobuf messages for editing in a DevExpress property grid. BluEntityData works on the
 * Limits of a BluParam, and BluProfileData works on a BluProfile. Every property reads and writes
 * the wrapped message directly, with no copy, so the message always holds the latest edits and can
 * be serialized and sent as is. Category, DisplayName, Description and NumericMask set each row's
 * group, label, tooltip and input mask. The wrapped messages are hidden from the grid with
 * Browsable(false).
 */
using OmsProtos;
using System;
using System.ComponentModel;
namespace SoldeNix
{
    /// <summary>
    /// All properties except EntityId read bluentitydata.Limits without a null check. Limits must
    /// exist before they are read or set, or they throw.
    /// </summary>
    public class BluEntityData : ObservableObject
    {
        [Category("Entity Id")]
        [DisplayName("EntityId")]
        [Description("EntityId")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        public string EntityId
        {
            // Reading EntityId while Limits is null creates an empty BluLimits and sets it to an
            // empty id, so the getter changes the message. It raises no change event.
            get
            {
                if (bluentitydata.Limits == null)
                {
                    bluentitydata.Limits = new BluLimits();
                    return bluentitydata.Limits.EntityId = "";
                }
                else
                {
                    return bluentitydata.Limits.EntityId;
                }
            }
            // There is no null guard here: setting EntityId before Limits exists throws.
            set
            {
                bluentitydata.Limits.EntityId = value;
                RaisePropertyChangedEvent("EntityId");
            }
        }
        [Category("Cash")]
        [DisplayName("CASH")]
        [Description("CASH")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        public double Cash
        {
            get => bluentitydata.Limits.Cash;
            // Each setter writes into the message and then raises an event whose name must match
            // the property name string for string. Renaming a property without changing its string
            // stops the grid from refreshing that row.
            set
            {
                bluentitydata.Limits.Cash=value;
                RaisePropertyChangedEvent("Cash");
            }
        }
        /// <summary>
        /// Every limit below comes as a normal and a soft value, each stored in its own field of
        /// BluLimits.
        /// </summary>
        [Category("Turn Over Limit")]
        [DisplayName("TOL")]
        [Description("Turn Over Limit")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        public double TurnOverLimit
        {
            get => bluentitydata.Limits.TurnoverLimit;
            set
            {
                bluentitydata.Limits.TurnoverLimit = value;
                RaisePropertyChangedEvent("TurnOverLimit");
            }
        }

        [Category("Turn Over Limit SOft")]
        [DisplayName("TOL Soft")]
        [Description("Turn Over Limit SOft")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        public double TurnOverLimitSoft
        {
            get => bluentitydata.Limits.TurnoverLimitSoft;
            set
            {
                bluentitydata.Limits.TurnoverLimitSoft = value;
                RaisePropertyChangedEvent("TurnOverLimitSoft");
            }
        }
        [Category("Pending Order Limit")]
        [DisplayName("POL")]
        [Description("Pending Order Limit")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        public double PendingOrderLimit
        {
            get => bluentitydata.Limits.PendingOrderLimit;
            set
            {
                bluentitydata.Limits.PendingOrderLimit = value;
                RaisePropertyChangedEvent("PendingOrderLimit");
            }
        }
        [Category("Pending Order Limit Soft")]
        [DisplayName("POL Soft")]
        [Description("Pending Order Limit Soft")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        public double PendingOrderLimitSoft
        {
            get => bluentitydata.Limits.PendingOrderLimitSoft;
            set
            {
                bluentitydata.Limits.PendingOrderLimitSoft = value;
                RaisePropertyChangedEvent("PendingOrderLimitSoft");
            }
        }
        [Category("Issue Capital Percentage")]
        [DisplayName("IssueCap %")]
        [Description("Issue Capital Percentage")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        public double IssueCapitalPerc
        {
            get => bluentitydata.Limits.IssueCapitalPerc;
            set
            {
                bluentitydata.Limits.IssueCapitalPerc = value;
                RaisePropertyChangedEvent("IssueCapitalPerc");
            }
        }
        [Category("Issue Capital Percentage Soft")]
        [DisplayName("IssueCap % Soft")]
        [Description("Issue Capital Percentage Soft")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        public double IssueCapitalPercSoft
        {
            get => bluentitydata.Limits.IssueCapitalPercSoft;
            set
            {
                bluentitydata.Limits.IssueCapitalPercSoft = value;
                RaisePropertyChangedEvent("IssueCapitalPercSoft");
            }
        }
        /// <summary>
        /// Replacing this whole object raises no change event, so rows already shown keep their old
        /// values until the grid reads them again.
        /// </summary>
        [Browsable(false)]
        public BluParam bluentitydata { get; set; } = new();
    }
    /// <summary>
    /// Wraps a BluProfile the same way. The message starts as a new instance, so its properties can
    /// be read before any data arrives.
    /// </summary>
    public class BluProfileData : ObservableObject
    {        
        /// <summary>
        /// The normal and soft single order quantities share one Category string, so the grid
        /// groups them under one heading. The other pairs below each use their own category.
        /// </summary>
        [Category("Single Order Qty")]
        [DisplayName("Normal SOQ")]
        [Description("Normal Single Order Qty")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        public double SingleOrderQty
        {
            get => bluprofiledata.SingleOrderQty;
            set
            {
                bluprofiledata.SingleOrderQty = value;
                RaisePropertyChangedEvent("SingleOrderQty");
            }
        }
        [Category("Single Order Qty")]
        [DisplayName("Soft SOQ")]
        [Description("Soft Single Order Qty")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        public double SingleOrderQtySoft
        {
            get => bluprofiledata.SingleOrderQtySoft;
            set
            {
                bluprofiledata.SingleOrderQtySoft = value;
                RaisePropertyChangedEvent("SingleOrderQtySoft");
            }
        }
        [Category("Single Order Value")]
        [DisplayName("SOV")]
        [Description("Single Order Value")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        public double SingleOrderValue
        {
            get => bluprofiledata.SingleOrderValue;
            set
            {
                bluprofiledata.SingleOrderValue = value;
                RaisePropertyChangedEvent("SingleOrderValue");
            }
        }
        [Category("Single Order Value Soft")]
        [DisplayName("SOV Soft")]
        [Description("Single Order Value Soft")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        public double SingleOrderValueSoft
        {
            get => bluprofiledata.SingleOrderValueSoft;
            set
            {
                bluprofiledata.SingleOrderValueSoft = value;
                RaisePropertyChangedEvent("SingleOrderValueSoft");
            }
        }
        [Category("LTP Change Percentage")]
        [DisplayName("LTP Change%")]
        [Description("LTP Change Percentage")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        public double LtpChangePerc
        {
            get => bluprofiledata.LtpChangePerc;
            set
            {
                bluprofiledata.LtpChangePerc = value;
                RaisePropertyChangedEvent("LtpChangePerc");
            }
        }
        [Category("LTP Change Percentage Soft")]
        [DisplayName("LTP Change% Soft")]
        [Description("LTP Change Percentage Soft")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        public double LtpChangePercSoft
        {
            get => bluprofiledata.LtpChangePercSoft;
            set
            {
                bluprofiledata.LtpChangePercSoft = value;
                RaisePropertyChangedEvent("LtpChangePercSoft");
            }
        }
        [Category("Intrinsic Percentage")]
        [DisplayName("Intrinsic %")]
        [Description("Intrinsic Percentage")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        public double IntrinsicPerc
        {
            get => bluprofiledata.IntrinsicPerc;
            set
            {
                bluprofiledata.IntrinsicPerc = value;
                RaisePropertyChangedEvent("IntrinsicPerc");
            }
        }
        [Category("Intrinsic Percentage Soft")]
        [DisplayName("Intrinsic %Soft")]
        [Description("Intrinsic Percentage Soft")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        public double IntrinsicPercSoft
        {
            get => bluprofiledata.IntrinsicPercSoft;
            set
            {
                bluprofiledata.IntrinsicPercSoft = value;
                RaisePropertyChangedEvent("IntrinsicPercSoft");
            }
        }
        /// <summary>
        /// As with bluentitydata, assigning a new profile here raises no change event for the rows
        /// shown.
        /// </summary>
        [Browsable(false)]
        public BluProfile bluprofiledata { get; set; } = new();
    }
}
