/*
 * Holds the state of a swing-door form for data binding: a title, a command and a submit flag,
 * room-type flags, four door-handing choices, and a checked flag plus a shown flag for each
 * hardware item. Each public property reads its backing field and writes it by passing only that
 * field by reference to SetProperty from BaseViewModel, so one write touches one field. The
 * backing fields are public too, and assigning one directly skips SetProperty. The class holds no
 * logic linking flags, so whatever sets them decides which combinations occur.
 */
using System.Windows.Input;
using NortaTro.ViewModels;

namespace NortaTro.Models
{
    #region Door Form Model
    /// <summary>
    /// There is no constructor, so every bool starts false and Title and IsSelectedCmd start null
    /// until a caller sets them.
    /// </summary>
    public class SwingDoorFormModel : BaseViewModel
    {
        #region Public Variables
        /// <summary>
        /// These fields are public, so outside code can read or write them directly; a direct write
        /// bypasses the SetProperty call in the matching property. Several names differ from their
        /// properties, for example _Office backs IsOfficeVisible and _IsHinge backs IsCheckedHinge.
        /// </summary>
        public ICommand _IsSelectedCmd;
        /// <summary>
        /// _issubmitclicked is the one field here without the public modifier, so outside code
        /// reaches it only through IsSubmitclicked.
        /// </summary>
        bool _issubmitclicked;
        public string _Title;
        /// <summary>
        /// _Office through _OGPSigRoom hold the room-type flags exposed by the properties whose
        /// names contain Visible, such as IsOfficeVisible and PharmacyVisible.
        /// </summary>
        public bool _Office;
        public bool _Pharmacylable;
        public bool _OfficeBreakRoom;
        public bool _Pharmacy;
        public bool _RestRoom;
        public bool _FmRestRoom;
        public bool _OGPSigRoom;
        /// <summary>
        /// The four handing fields are separate bools, and the class does not keep them exclusive,
        /// so more than one can be true at once unless the caller clears the others.
        /// </summary>
        public bool _IsCheckedLeftHand;
        public bool _IsCheckedRightHand;
        public bool _IsCheckedRightHandReverse;
        public bool _IsCheckedLeftHandReverse;
        /// <summary>
        /// _IsHinge is the only hardware flag without a matching visibility field; every item
        /// listed after it has both a checked field and a visible field.
        /// </summary>
        public bool _IsHinge;
        /// <summary>
        /// _DoorViewer holds the checked state and _DoorViewerVisible the shown state; the two are
        /// independent, so hiding an item does not clear its checked flag.
        /// </summary>
        public bool _DoorViewer;
        public bool _DoorViewerVisible;
        public bool _IsLeversetVisible;
        public bool _IsCheckedLeverset;
        public bool _IsCheckedCloser;
        public bool _IsCloserVisible;
        public bool _IsCheckedKickplate;
        public bool _IsKickplateVisible;
        public bool _IsSFICVisible;
        public bool _IsCheckedSFIC;
        public bool _IsLightkitVisible;
        public bool _IsCheckedLightkit;
        public bool _IsShutterVisible;
        public bool _IsCheckedShutter;
        public bool _IsCheckedPushplate;
        public bool _IsPushPlateVisible;
        public bool _IsCheckedPullplate;
        public bool _IsPullPlateVisible;
        public bool _IsCheckedDeadbolt;
        public bool _IsDeadboltVisible;
        public bool _IsCheckedExitDevice;
        public bool _IsExitDeviceVisible;
        public bool _IsCheckedExitTrim;
        public bool _IsExitTrimVisible;
        public bool _IsCheckedWeatherSeal;
        public bool _IsWeatherSealVisible;
        public bool _IsCheckedThreshold;
        public bool _IsThresholdVisible;
        /// <summary>
        /// _IsCheckedElcStrike and _IsEleStrikeVisible spell the item differently but form one
        /// checked/visible pair, backing IsCheckedElcStrike and IsEleStrikeVisible.
        /// </summary>
        public bool _IsCheckedElcStrike;
        public bool _IsEleStrikeVisible;
        public bool _IsCheckedCardReader;
        public bool _IsCardReaderVisible;
        public bool _IsCheckedDoor;
        public bool _IsDoorVisible;
        public bool _IsCheckedTimeDelay;
        public bool _IsTimeDelayVisible;
        #endregion

        #region Public Properties
        /// <summary>
        /// IsSelectedCmd only stores whatever ICommand is assigned and never creates one, so it
        /// stays null until a caller sets it.
        /// </summary>
        public ICommand IsSelectedCmd
        {
            get => _IsSelectedCmd;
            set
            {
                SetProperty(ref _IsSelectedCmd, value);
            }
        }
        /// <summary>
        /// IsSubmitclicked only records a flag; nothing in this class reads it or reacts when it
        /// changes.
        /// </summary>
        public bool IsSubmitclicked
        {
            get => _issubmitclicked;
            set
            {
                SetProperty(ref _issubmitclicked, value);
            }
        }

        /// <summary>
        /// Title starts null, so a binding that reads it before any assignment gets null rather
        /// than an empty string.
        /// </summary>
        public string Title
        {
            get => _Title;
            set
            {
                SetProperty(ref _Title, value);
            }
        }
        /// <summary>
        /// IsOfficeVisible reads and writes _Office; code outside the class should use the property
        /// name, since writing _Office directly skips SetProperty.
        /// </summary>
        public bool IsOfficeVisible
        {
            get => _Office;
            set
            {
                SetProperty(ref _Office, value);
            }
        }
        /// <summary>
        /// PharmacylableVisible backs _Pharmacylable and is separate from PharmacyVisible below;
        /// setting one leaves the other unchanged.
        /// </summary>
        public bool PharmacylableVisible
        {
            get => _Pharmacylable;
            set
            {
                SetProperty(ref _Pharmacylable, value);
            }
        }
        public bool IsOfficeBrkRoomVisible
        {
            get => _OfficeBreakRoom;
            set
            {
                SetProperty(ref _OfficeBreakRoom, value);
            }
        }

        public bool PharmacyVisible
        {
            get => _Pharmacy;
            set
            {
                SetProperty(ref _Pharmacy, value);
            }
        }
        public bool RestRoomVisible
        {
            get => _RestRoom;
            set
            {
                SetProperty(ref _RestRoom, value);
            }
        }

        public bool FmRestRoomVisible
        {
            get => _FmRestRoom;
            set
            {
                SetProperty(ref _FmRestRoom, value);
            }
        }
        public bool OGPSigRoomVisible
        {
            get => _OGPSigRoom;
            set
            {
                SetProperty(ref _OGPSigRoom, value);
            }
        }
        /// <summary>
        /// IsCheckedLeftHand and the three other handing properties each set only their own field,
        /// so choosing a new hand leaves the previous choice true until it is set false.
        /// </summary>
        public bool IsCheckedLeftHand
        {
            get => _IsCheckedLeftHand;
            set
            {
                SetProperty(ref _IsCheckedLeftHand, value);
            }
        }
        public bool IsCheckedRightHand
        {
            get => _IsCheckedRightHand;
            set
            {
                SetProperty(ref _IsCheckedRightHand, value);
            }
        }
        public bool IsCheckedRightHandReverse
        {
            get => _IsCheckedRightHandReverse;
            set
            {
                SetProperty(ref _IsCheckedRightHandReverse, value);
            }
        }
        public bool IsCheckedLeftHandReverse
        {
            get => _IsCheckedLeftHandReverse;
            set
            {
                SetProperty(ref _IsCheckedLeftHandReverse, value);
            }
        }
        /// <summary>
        /// IsCheckedHinge reads _IsHinge, and this class offers no matching visibility property for
        /// the hinge.
        /// </summary>
        public bool IsCheckedHinge
        {
            get => _IsHinge;
            set
            {
                SetProperty(ref _IsHinge, value);
            }
        }
        /// <summary>
        /// IsCheckedDoorViewer pairs with IsDoorViewerVisible; neither setter touches the other's
        /// field, so the checked state survives a change in visibility.
        /// </summary>
        public bool IsCheckedDoorViewer
        {
            get => _DoorViewer;
            set
            {
                SetProperty(ref _DoorViewer, value);
            }
        }
        public bool IsDoorViewerVisible
        {
            get => _DoorViewerVisible;
            set
            {
                SetProperty(ref _DoorViewerVisible, value);
            }
        }
        /// <summary>
        /// Leverset lists its visible property before its checked one while Closer lists checked
        /// first; the order has no effect, and each pair is still two independent fields.
        /// </summary>
        public bool IsLeversetVisible
        {
            get => _IsLeversetVisible;
            set
            {
                SetProperty(ref _IsLeversetVisible, value);
            }
        }
        public bool IsCheckedLeverset
        {
            get => _IsCheckedLeverset;
            set
            {
                SetProperty(ref _IsCheckedLeverset, value);
            }
        }
        public bool IsCheckedCloser
        {
            get => _IsCheckedCloser;
            set
            {
                SetProperty(ref _IsCheckedCloser, value);
            }
        }
        public bool IsCloserVisible
        {
            get => _IsCloserVisible;
            set
            {
                SetProperty(ref _IsCloserVisible, value);
            }
        }
        public bool IsCheckedKickplate
        {
            get => _IsCheckedKickplate;
            set
            {
                SetProperty(ref _IsCheckedKickplate, value);
            }
        }
        public bool IsKickplateVisible
        {
            get => _IsKickplateVisible;
            set
            {
                SetProperty(ref _IsKickplateVisible, value);
            }
        }
        /// <summary>
        /// IsSFICVisible and IsCheckedSFIC both start false, so the item is hidden and unchecked
        /// until a caller turns them on; the same holds for every pair below.
        /// </summary>
        public bool IsSFICVisible
        {
            get => _IsSFICVisible;
            set
            {
                SetProperty(ref _IsSFICVisible, value);
            }
        }
        public bool IsCheckedSFIC
        {
            get => _IsCheckedSFIC;
            set
            {
                SetProperty(ref _IsCheckedSFIC, value);
            }
        }
        public bool IsLightkitVisible
        {
            get => _IsLightkitVisible;
            set
            {
                SetProperty(ref _IsLightkitVisible, value);
            }
        }
        public bool IsCheckedLightkit
        {
            get => _IsCheckedLightkit;
            set
            {
                SetProperty(ref _IsCheckedLightkit, value);
            }
        }
        public bool IsShutterVisible
        {
            get => _IsShutterVisible;
            set
            {
                SetProperty(ref _IsShutterVisible, value);
            }
        }
        public bool IsCheckedShutter
        {
            get => _IsCheckedShutter;
            set
            {
                SetProperty(ref _IsCheckedShutter, value);
            }
        }
        /// <summary>
        /// IsCheckedPushplate and IsPushPlateVisible write Plate with different capitalisation;
        /// code that refers to them by name must use each spelling exactly as written.
        /// </summary>
        public bool IsCheckedPushplate
        {
            get => _IsCheckedPushplate;
            set
            {
                SetProperty(ref _IsCheckedPushplate, value);
            }
        }
        public bool IsPushPlateVisible
        {
            get => _IsPushPlateVisible;
            set
            {
                SetProperty(ref _IsPushPlateVisible, value);
            }
        }
        public bool IsCheckedPullplate
        {
            get => _IsCheckedPullplate;
            set
            {
                SetProperty(ref _IsCheckedPullplate, value);
            }
        }
        public bool IsPullPlateVisible
        {
            get => _IsPullPlateVisible;
            set
            {
                SetProperty(ref _IsPullPlateVisible, value);
            }
        }
        public bool IsCheckedDeadbolt
        {
            get => _IsCheckedDeadbolt;
            set
            {
                SetProperty(ref _IsCheckedDeadbolt, value);
            }
        }
        public bool IsDeadboltVisible
        {
            get => _IsDeadboltVisible;
            set
            {
                SetProperty(ref _IsDeadboltVisible, value);
            }
        }
        public bool IsCheckedExitDevice
        {
            get => _IsCheckedExitDevice;
            set
            {
                SetProperty(ref _IsCheckedExitDevice, value);
            }
        }
        public bool IsExitDeviceVisible
        {
            get => _IsExitDeviceVisible;
            set
            {
                SetProperty(ref _IsExitDeviceVisible, value);
            }
        }
        public bool IsCheckedExitTrim
        {
            get => _IsCheckedExitTrim;
            set
            {
                SetProperty(ref _IsCheckedExitTrim, value);
            }
        }
        public bool IsExitTrimVisible
        {
            get => _IsExitTrimVisible;
            set
            {
                SetProperty(ref _IsExitTrimVisible, value);
            }
        }
        public bool IsCheckedWeatherSeal
        {
            get => _IsCheckedWeatherSeal;
            set
            {
                SetProperty(ref _IsCheckedWeatherSeal, value);
            }
        }
        public bool IsWeatherSealVisible
        {
            get => _IsWeatherSealVisible;
            set
            {
                SetProperty(ref _IsWeatherSealVisible, value);
            }
        }
        public bool IsCheckedThreshold
        {
            get => _IsCheckedThreshold;
            set
            {
                SetProperty(ref _IsCheckedThreshold, value);
            }
        }
        public bool IsThresholdVisible
        {
            get => _IsThresholdVisible;
            set
            {
                SetProperty(ref _IsThresholdVisible, value);
            }
        }
        /// <summary>
        /// IsCheckedElcStrike and IsEleStrikeVisible name one item two ways, so a name built from
        /// one of them by swapping the prefix will not find the other.
        /// </summary>
        public bool IsCheckedElcStrike
        {
            get => _IsCheckedElcStrike;
            set
            {
                SetProperty(ref _IsCheckedElcStrike, value);
            }
        }
        public bool IsEleStrikeVisible
        {
            get => _IsEleStrikeVisible;
            set
            {
                SetProperty(ref _IsEleStrikeVisible, value);
            }
        }
        public bool IsCheckedCardReader
        {
            get => _IsCheckedCardReader;
            set
            {
                SetProperty(ref _IsCheckedCardReader, value);
            }
        }
        public bool IsCardReaderVisible
        {
            get => _IsCardReaderVisible;
            set
            {
                SetProperty(ref _IsCardReaderVisible, value);
            }
        }
        /// <summary>
        /// IsCheckedDoor and IsDoorVisible treat the door itself as one more item with the same
        /// checked/visible pair.
        /// </summary>
        public bool IsCheckedDoor
        {
            get => _IsCheckedDoor;
            set
            {
                SetProperty(ref _IsCheckedDoor, value);
            }
        }
        public bool IsDoorVisible
        {
            get => _IsDoorVisible;
            set
            {
                SetProperty(ref _IsDoorVisible, value);
            }
        }
        /// <summary>
        /// Adding another hardware item means two new fields and two properties written the same
        /// way, with each setter passing only its own field to SetProperty.
        /// </summary>
        public bool IsCheckedTimeDelay
        {
            get => _IsCheckedTimeDelay;
            set
            {
                SetProperty(ref _IsCheckedTimeDelay, value);
            }
        }
        public bool IsTimeDelayVisible
        {
            get => _IsTimeDelayVisible;
            set
            {
                SetProperty(ref _IsTimeDelayVisible, value);
            }
        }
        #endregion 
    }
    #endregion
}
