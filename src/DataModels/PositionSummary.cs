/*
 * Turns one Position into a bindable display row that also acts as a node in a collapsible tree of
 * rows. The constructors copy the identifying fields from the Position once, then call
 * updateSummary, which can be called again to refresh quantities, prices, profits and greeks. The
 * string properties format those numbers and show "-" for zero or for the sentinels int.MinValue
 * and decimal.MinValue. Setters raise change notifications for the computed strings that depend on
 * them, and NotifyUpdate raises them for auto-properties that notify nothing on their own. The
 * tree part keeps Parent, Children and the expanded and visible flags in step by cascading each
 * flag change to the children. The static constructor reads a global setting from the service
 * locator, so the locator must be configured before the type is first used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using CommonServiceLocator;
using PositionMonitor.Views;
using Puzzle.Predefine;
using Prism.Mvvm;
using Puzzle.Predefine.Domains.Services.Order;
using Puzzle.Predefine.Domains.Services.Quote;
using Puzzle.Predefine.Interfaces.Services;
using Puzzle.Predefine.Models;
using PositionMonitor.ViewModels;

namespace PositionMonitor.DataModels
{
   /// <summary>
   /// Each instance is one grid row. Its Children list and Parent link let the same objects be
   /// shown as a tree whose rows are revealed or hidden through bIsExpanded and bIsVisible.
   /// </summary>
   public class PositionSummary : BindableBase, IHierarchyData<PositionSummary>
   {
      /// <summary>
      /// Static, so all rows share one settings instance, resolved once in the static constructor.
      /// Only AveragePriceString reads it in this class.
      /// </summary>
      private static IGobalSetting _gobalSetting;

      /// <summary>
      /// Runs once, before the first instance is built or any static member is used. If the locator
      /// cannot supply IGobalSetting at that moment, the type cannot be initialized.
      /// </summary>
      static PositionSummary()
      {
         _gobalSetting = ServiceLocator.Current.GetInstance<IGobalSetting>();
      }

      /// <summary>
      /// The chained constructor runs first, so the fields copied from poss are already set when
      /// the level, title and visibility flag are assigned.
      /// </summary>
      public PositionSummary(Position poss, int level, string title) : this(poss)
      {
         iLevel = level;
         // IsVisibility is a plain auto-property with no notification. It is separate from
         // bIsVisible, which drives the tree cascades.
         IsVisibility = false;
         Title = title;
      }

      /// <summary>
      /// Copies only the identifying and static fields here; everything that changes over time
      /// comes from the updateSummary call at the end, so a later refresh goes through that method
      /// alone.
      /// </summary>
      public PositionSummary(Position poss)
      {
         Key = poss.Key;
         LoginID = poss.LoginID;
         UserName = poss.UserName;
         BrokerID = poss.BrokerID;
         BrokerName = poss.BrokerName;
         AccountID = poss.AccountID;
         AccountName = poss.AccountName;
         TransactionTimeUTC = poss.TransactionTimeUTC;
         SymbolType = poss.SymbolType;
         Symbol = poss.Symbol;
         SymbolA = poss.SymbolA;
         SymbolB = poss.SymbolB;
         IsMultiLegs = poss.IsMultiLegs;
         ProductShowName = poss.ProductShowName;
         Exchange = poss.Exchange;
         Security = poss.Security;
         Security2 = poss.Security2;
         Month = poss.Month;
         Month2 = poss.Month2;
         CallPut = poss.CallPut;
         CallPut2 = poss.CallPut2;
         Strike = poss.Strike;
         Strike2 = poss.Strike2;
         BSType = poss.BSType;
         BSType1 = poss.BSType1;
         BSType2 = poss.BSType2;
         OpenDateUTC = poss.OpenDateUTC;
         AveragePrice = poss.AveragePrice;
         Currency = poss.Currency;
         Covered = poss.Covered;
         // The bIsExpanded setter calls Expand, but Children is still empty at this point. The
         // only effect is that a new row starts out expanded.
         bIsExpanded = true;
         // These zeros are overwritten by updateSummary a few lines below, which copies the
         // matching values from the Position.
         TdBSPnL = 0m;
         TdBSTheoPnL = 0m;
         YdOrgTheoPnL = 0m;

         // int.MinValue is the "no value" sentinel. CallPosString, PutPosString and TotalPosString
         // show "-" until real counts are assigned.
         CallPos = int.MinValue;
         PutPos = int.MinValue;
         TotalPos = int.MinValue;

         Underlying = poss.Underlying;
         // Must come after the copies above, because these setters raise notifications and the
         // string properties they trigger read fields such as Digit.
         updateSummary(poss);
      }

      // Custom
      private string _section;
      public string Section
      {
         get { return _section; }
         set { SetProperty(ref _section, value); }
      }

      public bool IsVisibility { get; set; }

      private int _digit;

      /// <summary>
      /// Number of decimal places used by the price strings. Changing it raises a notification only
      /// for Digit itself, not for the strings formatted with it.
      /// </summary>
      public int Digit
      {
         get { return _digit; }
         set { SetProperty(ref _digit, value); }
      }

      private bool _isBlock;
      public bool isBlock
      {
         get { return _isBlock; }
         set { SetProperty(ref _isBlock, value); }
      }

      private bool _isNeedUpdate;
      public bool isNeedUpdate
      {
         get { return _isNeedUpdate; }
         set { SetProperty(ref _isNeedUpdate, value); }
      }

      /// <summary>
      /// Default background brush, taken from the view's static brushes.
      /// </summary>
      private SolidColorBrush _Row_BG = PositionMonitorView.BG_Par;
      public SolidColorBrush Row_BG
      {
         get => _Row_BG;
         set
         {
            // Skips the assignment when the same brush instance is passed in, so no change event
            // is raised.
            if (_Row_BG == value)
            {
               return;
            }

            SetProperty(ref _Row_BG, value);
         }
      }

      public SolidColorBrush Row_FG
      {
         get => _Row_FG;
         set
         {
            if (_Row_FG == value)
            {
               return;
            }

            SetProperty(ref _Row_FG, value);
         }
      }

      /// <summary>
      /// Picks a text colour readable on the given background using the weighted luma R*0.299 +
      /// G*0.587 + B*0.114. Yellow (255,255,0) gives about 225.9, which is at least 178, so black.
      /// Blue (0,0,255) gives about 29.1, so white.
      /// </summary>
      private SolidColorBrush GetFontColor(Color bg)
      {
         if (bg.R * 0.299 + bg.G * 0.587 + bg.B * 0.114 >= 178)
         {
            return PositionMonitorView.Black;
         }

         return PositionMonitorView.White;
      }

      /// <summary>
      /// Default foreground brush, taken from the view's static brushes.
      /// </summary>
      private SolidColorBrush _Row_FG = PositionMonitorView.FG_Par;
      // API
      public string Key { get; set; }


      private bool _isMultiLegs;
      public bool IsMultiLegs
      {
	      get => _isMultiLegs;
	      set => SetProperty(ref _isMultiLegs, value);
      }

      private string _productShowName;
      public string ProductShowName
      {
	      get => _productShowName;
	      set => SetProperty(ref _productShowName, value);
      }
      
      private string _loginID;
      public string LoginID
      {
         get => _loginID;
         set => SetProperty(ref _loginID, value);
      }

      private string _userName;
      public string UserName
      {
         get => _userName;
         set => SetProperty(ref _userName, value);
      }

      private string _brokerID;
      public string BrokerID
      {
         get => _brokerID;
         set => SetProperty(ref _brokerID, value);
      }

      private string _brokerName;
      public string BrokerName
      {
         get => _brokerName;
         set => SetProperty(ref _brokerName, value);
      }

      private string _accountID;
      public string AccountID
      {
         get => _accountID;
         set => SetProperty(ref _accountID, value);
      }

      private string _accountName;
      public string AccountName
      {
         get => _accountName;
         set => SetProperty(ref _accountName, value);
      }

      private DateTime _transactionTimeUTC;
      public DateTime TransactionTimeUTC
      {
         get => _transactionTimeUTC;
         set => SetProperty(ref _transactionTimeUTC, value);
      }

      private SymbolType _symbolType;
      public SymbolType SymbolType
      {
         get => _symbolType;
         set => SetProperty(ref _symbolType, value);
      }

      private string _symbol;
      public string Symbol
      {
         get => _symbol;
         set => SetProperty(ref _symbol, value);
      }

      private string _symbolA;

      public string SymbolA
      {
         get => _symbolA;
         set => SetProperty(ref _symbolA, value);
      }

      private string _symbolB;

      public string SymbolB
      {
         get => _symbolB;
         set => SetProperty(ref _symbolB, value);
      }

      /// <summary>
      /// Not copied by either constructor or by updateSummary, so it stays null until a caller
      /// assigns it.
      /// </summary>
      private string _spreadType;

      public string SpreadType
      {
         get => _spreadType;
         set => SetProperty(ref _spreadType, value);
      }

      private string _exchange;
      public string Exchange
      {
         get => _exchange;
         set => SetProperty(ref _exchange, value);
      }

      private string _security;
      public string Security
      {
         get => _security;
         set => SetProperty(ref _security, value);
      }

      private string _security2;
      public string Security2
      {
         get => _security2;
         set => SetProperty(ref _security2, value);
      }

      private string _month;
      public string Month
      {
         get => _month;
         set => SetProperty(ref _month, value);
      }

      private string _month2;
      public string Month2
      {
         get => _month2;
         set
         {

            SetProperty(ref _month2, value);
         }
      }

      private string _callPut;

      public string CallPut
      {
         get => _callPut;
         set => SetProperty(ref _callPut, value);
      }

      private string _callPut2;
      public string CallPut2
      {
         get => _callPut2;
         set => SetProperty(ref _callPut2, value);
      }

      private long _strike;
      public long Strike
      {
         get => _strike;
         set => SetProperty(ref _strike, value);
      }

      private long _strike2;
      public long Strike2
      {
         get => _strike2;
         set => SetProperty(ref _strike2, value);
      }

      private BSType _bSType;
      public BSType BSType
      {
         get => _bSType;
         set => SetProperty(ref _bSType, value);
      }

      private BSType _bSType1;
      public BSType BSType1
      {
         get => _bSType1;
         set => SetProperty(ref _bSType1, value);
      }

      private BSType _bSType2;
      public BSType BSType2
      {
         get => _bSType2;
         set => SetProperty(ref _bSType2, value);
      }


      private int _openDateUTC;
      public int OpenDateUTC
      {
         get => _openDateUTC;
         set => SetProperty(ref _openDateUTC, value);
      }

      /// <summary>
      /// QtyString tests Quantity, so this setter also raises the notification for that computed
      /// string.
      /// </summary>
      private int _quantity;
      public int Quantity
      {
         get => _quantity;
         set
         {
            SetProperty(ref _quantity, value);
            RaisePropertyChanged("QtyString");
         }
      }

      private decimal _openPrice;
      public decimal OpenPrice
      {
	      get => _openPrice;
	      set => SetProperty(ref _openPrice, value);
      }
      /// <summary>
      /// Zero is shown as "-". Otherwise the value uses N format with Digit decimals, for example
      /// 1234.5 with Digit 2 gives "1,234.50" under a culture that uses comma grouping.
      /// </summary>
      public string OpenPriceString
      {
         get
         {
            if (OpenPrice != 0)
            {
               return OpenPrice.ToString("N" + Digit.ToString());
            }

            return "-";
         }
      }



      private decimal _averagePrice;
      public decimal AveragePrice
      {
         get => _averagePrice;
         // Raises AveragePriceString as well, because that string is computed from this value.
         set
         {
            SetProperty(ref _averagePrice, value);
            RaisePropertyChanged("AveragePriceString");
         }
      }

      /// <summary>
      /// Uses Digit plus the global extra-digit setting as the number of decimals. With Digit 2 and
      /// AvgPriceShowDigitLength 2 the format is "N4", so 12.34567 becomes "12.3457". Zero is shown
      /// as "-".
      /// </summary>
      public string AveragePriceString
      {
	      get
	      {
		      if (AveragePrice != 0)
		      {
			      return AveragePrice.ToString("N" + (Digit + _gobalSetting.AvgPriceShowDigitLength));
		      }

		      return "-";
	      }
      }

      private string _currency;
      public string Currency
      {
         get => _currency;
         set => SetProperty(ref _currency, value);
      }

      private int _covered;
      public int Covered
      {
         get => _covered;
         set => SetProperty(ref _covered, value);
      }

      private int _sumYdLongQty;
      public int SumYdLongQty
      {
         get => _sumYdLongQty;
         set => SetProperty(ref _sumYdLongQty, value);
      }

      private int _sumYdShortQty;
      public int SumYdShortQty
      {
         get => _sumYdShortQty;
         set => SetProperty(ref _sumYdShortQty, value);
      }

      private int _sumLongQty;
      public int SumLongQty
      {
         get => _sumLongQty;
         set => SetProperty(ref _sumLongQty, value);
      }

      private int _sumShortQty;
      public int SumShortQty
      {
         get => _sumShortQty;
         set => SetProperty(ref _sumShortQty, value);
      }

      private int _todayLongQty;
      public int TodayLongQty
      {
         get => _todayLongQty;
         // TodayQty is computed from this value and TodayShortQty, so that name is raised too.
         set
         {
            SetProperty(ref _todayLongQty, value);
            RaisePropertyChanged("TodayQty");
         }
      }

      private int _todayShortQty;
      public int TodayShortQty
      {
         get => _todayShortQty;
         set
         {
            SetProperty(ref _todayShortQty, value);
            RaisePropertyChanged("TodayQty");
         }
      }

      private int _ydLongQty;
      public int YdLongQty
      {
         get => _ydLongQty;
         // YQty and YQtyString both depend on the yesterday long and short quantities, so both are
         // raised.
         set
         {
            SetProperty(ref _ydLongQty, value);
            RaisePropertyChanged("YQty");
	         RaisePropertyChanged("YQtyString");
         }
      }

      private int _ydShortQty;
      public int YdShortQty
      {
         get => _ydShortQty;
         set
         {
            SetProperty(ref _ydShortQty, value);
            RaisePropertyChanged("YQty");
	         RaisePropertyChanged("YQtyString");
         }
      }

      private decimal _longAvgPrice;
      public decimal LongAvgPrice
      {
         get => _longAvgPrice;
         set => SetProperty(ref _longAvgPrice, value);
      }

      /// <summary>
      /// Same rule as OpenPriceString: "-" for zero, otherwise Digit decimals, with no extra
      /// average-price digits.
      /// </summary>
      public string LongAvgPriceString
      {
	      get
	      {
		      if (LongAvgPrice != 0)
		      {
			      return LongAvgPrice.ToString("N" + Digit);
		      }

		      return "-";
	      }
      }
      private decimal _shortAvgPrice;
      public decimal ShortAvgPrice
      {
         get => _shortAvgPrice;
         set => SetProperty(ref _shortAvgPrice, value);
      }

      public string ShortAvgPriceString
      {
	      get
	      {
		      if (ShortAvgPrice != 0)
		      {
			      return ShortAvgPrice.ToString("N" + Digit);
		      }

		      return "-";
	      }
      }

      private int _workingLong;
      public int WorkingLong
      {
         get => _workingLong;
         set => SetProperty(ref _workingLong, value);
      }

      private int _workingShort;
      public int WorkingShort
      {
         get => _workingShort;
         set => SetProperty(ref _workingShort, value);
      }

      private int _todayBuyQty;
      public int TodayBuyQty
      {
         get => _todayBuyQty;
         set => SetProperty(ref _todayBuyQty, value);
      }

      private int _todaySellQty;
      public int TodaySellQty
      {
         get => _todaySellQty;
         set => SetProperty(ref _todaySellQty, value);
      }

      private int _todayTotalQty;
      public int TodayTotalQty
      {
         get => _todayTotalQty;
         set => SetProperty(ref _todayTotalQty, value);
      }
      private int _todayNetQty;
      public int TodayNetQty
      {
         get => _todayNetQty;
         set => SetProperty(ref _todayNetQty, value);
      }

      private int _todayFillQty;
      public int TodayFillQty
      {
         get => _todayFillQty;
         set => SetProperty(ref _todayFillQty, value);
      }

      // Customize
      public string QtyString
      {
         // When Quantity is 0 this returns "0" whatever the sums hold. Otherwise it returns the
         // net of SumLongQty minus SumShortQty, so 5 long and 8 short gives "-3".
         get
         {
            if (Quantity == 0)
            {
               return "0";
            }
            return (SumLongQty - SumShortQty).ToString();
         }
      }
      /// <summary>
      /// Net of today's long and short quantities, for example 10 long and 4 short gives 6.
      /// </summary>
      public int TodayQty
      {
         get
         {
            return TodayLongQty - TodayShortQty;
         }
      }
      /// <summary>
      /// Returns the same value as YQty.
      /// </summary>
      public int SumYQty
      {
         get
         {
            return YQty;
         }
      }
      /// <summary>
      /// Net of yesterday's long and short quantities, for example 3 long and 7 short gives -4.
      /// </summary>
      public int YQty
      {
         get
         {
            return YdLongQty - YdShortQty;
         }
      }
      public string YQtyString
      {
	      get
	      {
		      return YQty.ToString();
	      }
      }



      private decimal _qtyDelta;

      public decimal QtyDelta
      {
         get => _qtyDelta;
         set => SetProperty(ref _qtyDelta, value);
      }
      /// <summary>
      /// updateSummary fills this with DDelta scaled by 0.01.
      /// </summary>
      private decimal _qtyDelta2;

      public decimal QtyDelta2
      {
	      get => _qtyDelta2;
	      set => SetProperty(ref _qtyDelta2, value);
      }

      /// <summary>
      /// updateSummary fills this from the Position's PctDGamma, not from DGamma.
      /// </summary>
      private decimal _qtyGamma2;

      public decimal QtyGamma2
      {
	      get => _qtyGamma2;
	      set => SetProperty(ref _qtyGamma2, value);
      }

      private decimal _qtyGamma;

      public decimal QtyGamma
      {
         get => _qtyGamma;
         set => SetProperty(ref _qtyGamma, value);
      }

      private string _title;

      public string Title
      {
         get => _title;
         set => SetProperty(ref _title, value);
      }

      private string _underlying;
      public string Underlying
      {
         get => _underlying;
         set => SetProperty(ref _underlying, value);
      }

      private decimal _qtyTheta;

      public decimal QtyTheta
      {
         get => _qtyTheta;
         set => SetProperty(ref _qtyTheta, value);
      }
      private decimal _longTheta;
      private decimal _shortTheta;
      private decimal _qtyVega;

      public decimal QtyVega
      {
         get => _qtyVega;
         set => SetProperty(ref _qtyVega, value);
      }

      private decimal _qtyRho;

      public decimal QtyRho
      {
         get => _qtyRho;
         set => SetProperty(ref _qtyRho, value);
      }

      /// <summary>
      /// None of Charm, Vanna, Vomma, Speed or Zomma is set by updateSummary. They change only
      /// through direct assignment or ClearAll.
      /// </summary>
      private decimal _qtyCharm;

      public decimal QtyCharm
      {
         get => _qtyCharm;
         set => SetProperty(ref _qtyCharm, value);
      }

      private decimal _qtyVanna;

      public decimal QtyVanna
      {
         get => _qtyVanna;
         set => SetProperty(ref _qtyVanna, value);
      }

      private decimal _qtyVomma;

      public decimal QtyVomma
      {
         get => _qtyVomma;
         set => SetProperty(ref _qtyVomma, value);
      }

      private decimal _qtySpeed;

      public decimal QtySpeed
      {
         get => _qtySpeed;
         set => SetProperty(ref _qtySpeed, value);
      }

      private decimal _qtyZomma;

      public decimal QtyZomma
      {
         get => _qtyZomma;
         set => SetProperty(ref _qtyZomma, value);
      }

      private decimal _qtyTimeValue;

      public decimal QtyTimeValue
      {
         get => _qtyTimeValue;
         set => SetProperty(ref _qtyTimeValue, value);
      }

      private decimal _longTimeValue;

      public decimal LongTimeValue
      {
         get => _longTimeValue;
         set => SetProperty(ref _longTimeValue, value);
      }

      private decimal _shortTimeValue;

      public decimal ShortTimeValue
      {
         get => _shortTimeValue;
         set => SetProperty(ref _shortTimeValue, value);
      }

      /// <summary>
      /// Returns theta divided by time value only when both are non-zero, which also avoids
      /// dividing by zero. For example a theta of -5 over a time value of 20 gives -0.25; otherwise
      /// the result is 0.
      /// </summary>
      public decimal Theta_LongTimeValue
      {
         get
         {
            if (_longTimeValue != decimal.Zero && _longTheta != decimal.Zero)
            {
               return _longTheta / _longTimeValue;
            }
            else
            {
               return decimal.Zero;
            }
         }
      }

      /// <summary>
      /// Same rule as Theta_LongTimeValue, applied to the short-side fields.
      /// </summary>
      public decimal Theta_ShortTimeValue
      {
         get
         {
            if (_shortTimeValue != decimal.Zero && _shortTheta != decimal.Zero)
            {
               return _shortTheta / _shortTimeValue;
            }
            else
            {
               return decimal.Zero;
            }
         }
      }

      /// <summary>
      /// These three are plain auto-properties with no notification. TheoyPNLString reads the last
      /// two, and updateSummary overwrites all three.
      /// </summary>
      public decimal TdBSPnL { get; set; }
      public decimal TdBSTheoPnL { get; set; }
      public decimal YdOrgTheoPnL { get; set; }

      private string _pnl;
      /// <summary>
      /// Holds text that is already formatted by the caller. ClearAll resets it to an empty string.
      /// </summary>
      public string PNL
      {
         get
         {
            return _pnl;
         }
         set
         {
            SetProperty(ref  _pnl, value);
         }
      }
      private string _theoPnl;
      public string TheoPNL
      {
         get
         {
            return _theoPnl;
         }
         set
         {
            SetProperty(ref _theoPnl, value);
         }
      }
      private string _callOI;
      public string CallOI
      {
	      get
	      {
		      return _callOI;
	      }
	      set
	      {
		      SetProperty(ref _callOI, value);
	      }
      }
      private string _putOI;
      public string PutOI
      {
	      get
	      {
		      return _putOI;
	      }
	      set
	      {
		      SetProperty(ref _putOI, value);
	      }
      }
      private string _netOI;
      public string NetOI
      {
	      get
	      {
		      return _netOI;
	      }
	      set
	      {
		      SetProperty(ref  _netOI, value);
	      }
      }
      private string _ydOrgNetQty;
      public string YdOrgNetQty
      {
	      get
	      {
		      return _ydOrgNetQty;
	      }
	      set
	      {
		      SetProperty(ref _ydOrgNetQty, value);
	      }
      }

      private string _posFillRatio;
      public string PosFillRatio
      {
         get
         {
            return _posFillRatio;
         }
         set
         {
            SetProperty(ref _posFillRatio, value);
         }
      }

      /// <summary>
      /// These counters notify nothing when set. After assigning them, call NotifyUpdate so bound
      /// views refresh.
      /// </summary>
      public int RightQty { get; set; }
      public int TotalQty { get; set; }
      public int OpenQty { get; set; }
      
      /// <summary>
      /// Shows "-" only for the int.MinValue sentinel. ClearAll sets OpenQty to 0, so a cleared row
      /// shows "0" here.
      /// </summary>
      public string OpenQtyString
      {
	      get
	      {
		    
		      if (OpenQty != int.MinValue)
		      {
			      return OpenQty.ToString();
		      }

		      return "-";
	      }
      }
      public int OrderNumbers { get; set; }
      public int DealNumbers { get; set; }
      public int DeleteNumbers { get; set; }
      /// <summary>
      /// The constructor and ClearAll both set these three to int.MinValue, which the *PosString
      /// properties below display as "-".
      /// </summary>
      public int CallPos { get; set; }
      public int PutPos { get; set; }
      public int TotalPos { get; set; }
      public string CallPosString
      {
	      get
	      {
		    
		      if (CallPos != int.MinValue)
		      {
			      return CallPos.ToString();
		      }

		      return "-";
	      }
      }

      public string PutPosString
      {
	      get
	      {
		      if (PutPos != int.MinValue)
		      {
			      return PutPos.ToString();
		      }

		      return "-";
	      }
      }

      public string TotalPosString
      {
	      get
	      {
		    
		      if (TotalPos != int.MinValue)
		      {
			      return TotalPos.ToString();
		      }

		      return "-";
	      }
      }

      /// <summary>
      /// decimal.MinValue is the "no value" sentinel set by ClearAll. The constructor leaves the
      /// default 0, which is passed to DecimalToDisplay like any other value.
      /// </summary>
      public decimal EstCommission { get; set; }

      public string EstCommissionString
      {
	      get
	      {
		      if (EstCommission != decimal.MinValue)
		      {
			      return PositionMonitorViewModel.DecimalToDisplay(EstCommission);
		      }

		      return "-";
	      }
      }
      private decimal _floatProfitByDate;
      public decimal FloatProfitByDate
      {
	      get => _floatProfitByDate;
	      // Raises the formatted string and the colour code as well, since both are computed from
	      // this value.
	      set
	      {
		      SetProperty(ref _floatProfitByDate, value);
			  RaisePropertyChanged("FloatProfitByDateString");
			  RaisePropertyChanged("ColorFloatProfitByDate");
	      }
      }
      /// <summary>
      /// Always two decimals, for example -1234.5 gives "-1,234.50" under comma grouping. Zero is
      /// shown as "-".
      /// </summary>
      public string FloatProfitByDateString
      {
	      get
	      {
		      if (FloatProfitByDate != 0)
		      {
			      return FloatProfitByDate.ToString("N" + 2);
		      }

		      return "-";
	      }
      }
      /// <summary>
      /// Returns a colour code for bindings: 0 for zero, 1 for a gain, 2 for a loss. The value is
      /// read from FloatProfitByDate.
      /// </summary>
      public int ColorFloatProfitByDate
      {
	      get
	      {
		      if (FloatProfitByDate == 0)
		      {
			      return 0;
		      }
		      else if (FloatProfitByDate > 0)
		      {
			      return 1;
		      }
		      else if (FloatProfitByDate < 0)
		      {
			      return 2;
		      }

		      return 0;
	      }
      }
      private decimal _floatProfitByTrade;
      public decimal FloatProfitByTrade
      {
	      get => _floatProfitByTrade;
	      set
	      {
		      SetProperty(ref _floatProfitByTrade, value);
			  RaisePropertyChanged("FloatProfitByTradeString");
			  RaisePropertyChanged("ColorFloatProfitByDate");
	      }
      }
      public string FloatProfitByTradeString
      {
         get
	      {
		      if (FloatProfitByTrade != 0)
		      {
			      return FloatProfitByTrade.ToString("N" + 2);
		      }

		      return "-";
	      }
      }
      private decimal _todayProfit;
      public decimal TodayProfit
      {
	      get => _todayProfit;
	      set
	      {
		      SetProperty(ref _todayProfit, value);
		      RaisePropertyChanged("TodayProfitString");
	      }
      }
      /// <summary>
      /// Two decimals, or "-" when today's profit is exactly zero.
      /// </summary>
      public string TodayProfitString
      {
	      get
	      {
		      if (TodayProfit != 0)
		      {
			      return TodayProfit.ToString("N" + 2);
		      }

		      return "-";
	      }
      }
      private decimal _closeProfitByDate;
      public decimal CloseProfitByDate
      {
	      get => _closeProfitByDate;
	      set
	      {
		      SetProperty(ref _closeProfitByDate, value);
			  RaisePropertyChanged("CloseProfitByDateString");
	      }
      }
      public string CloseProfitByDateString
      {
         get
	      {
		      if (CloseProfitByDate != 0)
		      {
			      return CloseProfitByDate.ToString("N" + 2);
		      }

		      return "-";
	      }
      }
      private decimal _closeProfitByTrade;
      public decimal CloseProfitByTrade
      {
	      get => _closeProfitByTrade;
	      set
	      {
		      SetProperty(ref _closeProfitByTrade, value);
			  RaisePropertyChanged("CloseProfitByTradeString");
	      }
      }
      public string CloseProfitByTradeString
      {
         get
	      {
		      if (CloseProfitByTrade != 0)
		      {
			      return CloseProfitByTrade.ToString("N" + 2);
		      }

		      return "-";
	      }
      }


      /// <summary>
      /// Sums today's and yesterday's theoretical PnL before formatting, for example 100.5 and -20
      /// give "80.50". Parts that cancel out, such as 30 and -30, show "-".
      /// </summary>
      public string TheoyPNLString
      {
         get
         {
            var iAppraisalPNL = TdBSTheoPnL + YdOrgTheoPnL;

            if (iAppraisalPNL != 0)
            {
	            return iAppraisalPNL.ToString("N" + 2);
            }

            return "-";
         }
      }

      #region TreeView独有

      #region 属性

      /// <summary>
      /// Back-link to the owning row. Assigning it does not add this row to the parent's Children
      /// list.
      /// </summary>
      private PositionSummary _parent; ///// 折叠/扩展獨有

      public PositionSummary Parent
      {
         get => _parent;
         set => SetProperty(ref _parent, value);
      }

      /// <summary>
      /// This is true only when this row is the last entry in its parent's Children list. A row
      /// with no parent always gets false.
      /// </summary>
      public bool bIsLastChild
      {
         // Evaluated on every read, and no notification is raised when siblings are added or
         // removed.
         get
         {
            if (Parent != null)
            {
               if (Parent.Children.LastOrDefault() != this)      // 如果某個父屬性的子屬性集合中的最後一個子屬性不是Me
               {
                  return false;
               }
               else
               {
                  return true;
               }
            }
            else
            {

               return false;
            }
         }
      }

      private bool _isExpanded;
      /// <summary>
      /// Because the setter ignores the SetProperty result, the cascade runs even when the value is
      /// unchanged. Collapse hides every descendant, while Expand reveals only the direct children,
      /// whose own setters then continue down through expanded rows.
      /// </summary>
      public bool bIsExpanded
      {
         get => _isExpanded;
         set
         {
            SetProperty(ref _isExpanded, value);

            if (_isExpanded)
            {
               Expand();
            }
            else
            {
               Collapse();
            }
         }
      }

      private bool _isVisible = true;
      /// <summary>
      /// Setting true calls ShowChildren, which reveals the children only if this row is expanded.
      /// Each child's setter repeats that check, so visibility spreads down only through expanded
      /// rows. Setting false calls HideChildren, which acts only when this row is collapsed.
      /// </summary>
      public bool bIsVisible
      {
         get => _isVisible;
         set
         {
            SetProperty(ref _isVisible, value);

            if (_isVisible)
            {
               ShowChildren();
            }
            else
            {
               HideChildren();
            }
         }
      }

      /// <summary>
      /// Tree depth, set by the three-argument constructor. It is not derived from Parent.
      /// </summary>
      public int iLevel { get; set; }

      private List<PositionSummary> _children = new List<PositionSummary>();

      /// <summary>
      /// Computed on each read. Adding to Children raises no notification for it.
      /// </summary>
      public bool bHasChildren
      {
         get { return Children.Count > 0; }
      }

      /// <summary>
      /// Replacing the whole list raises a change notification. Adding to or removing from the
      /// existing list does not.
      /// </summary>
      public List<PositionSummary> Children
      {
         get => _children;
         set => SetProperty(ref _children, value);
      } /// 折叠/扩展獨有

      public IEnumerable<PositionSummary> VisibleDescendants
      {
         // Lazy depth-first pre-order walk that stops at hidden rows. If B (visible, with a
         // visible child D) and C (hidden) are the children, the sequence is B, D, and nothing
         // below C is visited.
         get => Children.Where(x => x.bIsVisible).SelectMany(x => new PositionSummary[] { x }.Concat(x.VisibleDescendants));
      }

      #endregion

      #region 方法

      /// <summary>
      /// Hides each child, then recurses so grandchildren are hidden even inside children that are
      /// still expanded. The children's own bIsExpanded flags are left unchanged, so expanding this
      /// row again later restores their open subtrees through ShowChildren.
      /// </summary>
      private void Collapse()
      {
         foreach (var child in Children)
         {
            child.bIsVisible = false;
            child.Collapse();
         }
      }

      /// <summary>
      /// Only direct children are set visible here. Their bIsVisible setters call ShowChildren,
      /// which goes deeper only through children that are expanded.
      /// </summary>
      private void Expand()
      {
         foreach (var child in Children)
         {
            child.bIsVisible = true;
         }
      }

      private void HideChildren()
      {
         if (!bIsExpanded)
         {
            foreach (var child in Children)
            {
               // Recurses before hiding the child itself. Hiding the child re-enters HideChildren
               // through its setter, but that only acts if the child is collapsed.
               child.HideChildren();
               child.bIsVisible = false;
            }
         }
      }

      /// <summary>
      /// Does nothing for a collapsed row, so showing a collapsed parent leaves its children
      /// hidden.
      /// </summary>
      private void ShowChildren()
      {
         if (bIsExpanded)
         {
            foreach (var child in Children)
            {
               child.bIsVisible = true;
            }
         }
      }

      #endregion





      #endregion End
      /// <summary>
      /// Refreshes every changing value from a Position and is also the last step of the
      /// constructor. Notifying setters raise their dependent strings as they go. The final three
      /// assignments go to auto-properties that raise nothing, so TheoyPNLString is not refreshed
      /// by this call.
      /// </summary>
      public void updateSummary(Position pos)
      {
	      Quantity = pos.Quantity;
	      FloatProfitByDate = pos.FloatProfitByDate;
	      FloatProfitByTrade = pos.FloatProfitByTrade;
	      CloseProfitByDate = pos.CloseProfitByDate;
	      CloseProfitByTrade = pos.CloseProfitByTrade;
	      TodayProfit = pos.TodayProfit;
	      YdLongQty = pos.YdLongQty;
	      YdShortQty = pos.YdShortQty;
	      SumLongQty = pos.SumLongQty;
	      SumShortQty = pos.SumShortQty;
	      TodayBuyQty = pos.TodayBuyQty;
	      TodaySellQty = pos.TodaySellQty;
	      TodayTotalQty = pos.TodayTotalQty;
         TodayNetQty = pos.TodayNetQty;
	      WorkingLong = pos.WorkingLong;
	      WorkingShort = pos.WorkingShort;
	      LongAvgPrice = pos.LongAvgPrice;
	      ShortAvgPrice = pos.ShortAvgPrice;
         OpenPrice = pos.OpenPrice;
         TodayLongQty = pos.TodayLongQty;
         TodayShortQty = pos.TodayShortQty;
         QtyDelta = pos.DDelta;
         // Scales the delta by 0.01, for example a DDelta of 150 gives a QtyDelta2 of 1.5.
         QtyDelta2 = pos.DDelta * 0.01m;
         QtyGamma = pos.DGamma;
         QtyGamma2 = pos.PctDGamma;
         QtyRho = pos.DRho;
         QtyVega = pos.DVega;


         QtyTheta = pos.DTheta;
			QtyTimeValue = pos.TimeValue;
         LongTimeValue = pos.LongTimeValue;
         ShortTimeValue = pos.ShortTimeValue;

         TdBSPnL = pos.TdBSPnL;
         TdBSTheoPnL = pos.TdBSTheoPnL;
         YdOrgTheoPnL = pos.YdTheoPnL;
      }

      /// <summary>
      /// Raises change notifications for the greeks, the text fields, the counters and the
      /// sentinel-backed strings. Many of these are auto-properties whose setters notify nothing,
      /// so a caller that assigns them directly must call this afterwards for bindings to update.
      /// </summary>
      public void NotifyUpdate()
      {
         RaisePropertyChanged("QtyDelta");
         RaisePropertyChanged("QtyGamma");
         RaisePropertyChanged("QtyDelta2");
         RaisePropertyChanged("QtyGamma2");
         RaisePropertyChanged("QtyVega");
         RaisePropertyChanged("QtyTheta");
         RaisePropertyChanged("QtyRho");
         RaisePropertyChanged("QtyCharm");
         RaisePropertyChanged("QtyVanna");
         RaisePropertyChanged("QtyVomma");
         RaisePropertyChanged("QtySpeed");
         RaisePropertyChanged("QtyZomma");
         RaisePropertyChanged("QtyTimeValue");
         RaisePropertyChanged("LongTimeValue");
         RaisePropertyChanged("ShortTimeValue");
         RaisePropertyChanged("PNL");
         RaisePropertyChanged("TheoPNL");
         RaisePropertyChanged("CallOI");
         RaisePropertyChanged("PutOI");
         RaisePropertyChanged("TodayNetQty");
         RaisePropertyChanged("TodayFillQty");

         RaisePropertyChanged("NetOI");
	      RaisePropertyChanged("YdOrgNetQty");
			RaisePropertyChanged("RightQty");
			RaisePropertyChanged("TotalQty");
			RaisePropertyChanged("OpenQty");
			RaisePropertyChanged("OpenQtyString");
			RaisePropertyChanged("PosFillRatio");
			RaisePropertyChanged("OrderNumbers");
			RaisePropertyChanged("DealNumbers");
			RaisePropertyChanged("DeleteNumbers");
			RaisePropertyChanged("CallPos");
			RaisePropertyChanged("PutPos");
			RaisePropertyChanged("TotalPos");
		  RaisePropertyChanged("CallPosString");
	      RaisePropertyChanged("PutPosString");
	      RaisePropertyChanged("TotalPosString");
	      RaisePropertyChanged("EstCommission");
	      RaisePropertyChanged("EstCommissionString");
      }

      /// <summary>
      /// Resets the greeks, the text fields and the counters, then notifies. It leaves the
      /// quantities, prices and profits loaded by updateSummary, and the tree state, untouched.
      /// </summary>
      public void ClearAll()
      {
         QtyDelta = 0.0m;
         QtyGamma = 0.0m;
         QtyVega = 0.0m;
         QtyTheta = 0.0m;
         QtyRho = 0.0m;
         QtyCharm = 0.0m;
         QtyVanna = 0.0m;
         QtyVomma = 0.0m;
         QtySpeed = 0.0m;
         QtyZomma = 0.0m;
         QtyTimeValue = 0.0m;
         LongTimeValue = 0.0m;
         ShortTimeValue = 0.0m;
         PNL = "";
         TheoPNL = "";
         CallOI = "";
         PutOI = "";
         NetOI = "";
	      YdOrgNetQty = "";
         TodayNetQty = 0;
         TodayFillQty = 0;
			// These are auto-properties, so these assignments reach the view only through the
			// NotifyUpdate call at the end.
			RightQty = 0;
			TotalQty = 0;
			OpenQty = 0;
			PosFillRatio = "";
			// Restores the "no value" sentinels so the position strings show "-" again.
			// EstCommission goes back to decimal.MinValue, which also shows "-".
			CallPos = int.MinValue;
		   PutPos = int.MinValue;
		   TotalPos = int.MinValue;
	      EstCommission = decimal.MinValue;
         // Needed because many of the fields reset above are auto-properties that raise no change
         // events on their own.
         NotifyUpdate();
      }
   }
}
