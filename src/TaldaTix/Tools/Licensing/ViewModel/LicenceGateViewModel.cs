/*
 * Declares four enums for licence prompts: locked-tool outcomes, mixed-selection choices, payment
 * outcomes and licence states.
 */
using System.Windows.Controls;
using System.Windows.Media;
using Autodesk.Revit.DB;
using System.Runtime.CompilerServices;
using Color = System.Windows.Media.Color;

namespace TaldaTix.Tools.Licensing.ViewModel;

public enum LockedToolOutcome { NotNow, Active, TrialStarted, Buy }
public enum MixedChoice { Cancel, Rest, Unlock }
public enum PaymentOutcome { Closed, Paid, TryAgain }
public enum LicenceState { Active, Trial, NotStarted, Expired, None }
