/*
 * Acts as the view model of a trigger control that watches one symbol's value and, when armed,
 * runs a list of tasks. Update decodes each new value, evaluates the event rows against the
 * current and previous values, and calls ExecuteTrigger. ExecuteTrigger runs a snapshot of the
 * task rows on a background task while StartExecuting and StopExecuting spin gear angles for the
 * view. Arm and Disarm drive the view's storyboards. GetXMLStructure and SetControlProperties
 * persist both row lists as base64 BinaryFormatter blobs. Rows that target other triggers are
 * resolved through the static CommandTriggerControls registry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using System.Windows;
using System.Xml.Linq;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Interfaces;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.CommandTrigger;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.CommandTrigger.Models;
using Caltalix.Ucprobe.Symbols.Common.Definition;
using Caltalix.Ucprobe.Infrastructure.Model.Common;
using Caltalix.Ucprobe.Common.Definitions;
using Caltalix.Ucprobe.Infrastructure.Model.SymbolBrowser;
using Caltalix.Ucprobe.Infrastructure.ErrorHandling;
using static Caltalix.Ucprobe.Symbols.Common.Definition.SymbolsDefinitions;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using Caltalix.Ucprobe.Infrastructure.View.Diagram.Tools.Properties.Miscellaneous.CommandTrigger.StaticControler;
using System.Text.RegularExpressions;
using Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.CommandTrigger.View;

namespace Caltalix.Ucprobe.Controls.CustomControls.Miscellaneous.CommandTrigger.ViewModel
{
	public class CommandTriggerViewModel : IControlViewModel, ICommandTriggerProperties
	{
		#region Fields

		/// <summary>
		/// isAnimatingView and isArmedView track what the view shows. They are only written inside
		/// Dispatcher callbacks, while the background animation and disarm tasks read them.
		/// </summary>
		bool isAnimatingView = false;
		bool isArmedView = false;
		const string ValueIndicator = "CommandTrigger";
		const string EventAggregatorRequesterId = "CommandTriggerViewModel";

		public long CurrentValue;
		public long LastValue;

		public bool IsExecuting = false;
		public ProbeSymbol Symbol;
		private string controlInstanceName;
		private List<EventRow> eventConditions;
		private List<TaskRowBase> tasksToExecute;
		/// <summary>
		/// Setting Gear1Angle also sets Gear2Angle to 22.5 minus it, so the two gears turn in
		/// opposite directions. For example, 30 gives -7.5.
		/// </summary>
		public double Gear1Angle
		{
			get { return gear1Angle; }
			set { gear1Angle = value; Gear2Angle = 22.5 - value; OnPropertyChanged("Gear1Angle"); }
		}
		public double Gear2Angle { get{return gear2Angle;} set{gear2Angle = value; OnPropertyChanged("Gear2Angle");} }
		public double Zoom { get { return zoom; } set { zoom = value; OnPropertyChanged("Zoom"); } }

		public void StartExecuting()
		{
			Dispatcher.BeginInvoke(new Action(() =>
			{
				// Animation starts only when the view is armed and not already spinning, so
				// overlapping triggers never start a second spin loop.
				if (!isArmedView || isAnimatingView)
					return;
				isAnimatingView = true;
				var task = Task.Factory.StartNew(() =>
				{
					// increment grows by rate (1.05) every 10 ms tick until it reaches 5, then
					// stays capped. Starting from 0.2, reaching 5 takes about 66 ticks.
					while (isAnimatingView)
					{
						if (increment < 5)
						{
							increment *= rate;
						}
						else
						{
							increment = 5;
						}

						Gear1Angle += increment;

						System.Threading.Thread.Sleep(10);
					}

					//smooth stop where we don't have acceleration
					while (true)
					{
						//decelerate and add time required
						increment *= .97;
						// After StopExecuting clears the flag, the speed decays by 0.97 per tick.
						// Falling from 5 to below 1 takes about 53 ticks.
						if (increment < 1)
						{
							break;
						}

						Gear1Angle += increment;
						System.Threading.Thread.Sleep(10);
					}

					//now we want to ensure that we end up in the correct orientation
					do
					{
						//decelerate and add time required
						increment *= .97;
						// The last phase keeps creeping forward at no less than 0.5 degrees per
						// tick. It stops when the angle sits less than 5 degrees past an odd
						// multiple of 22.5, such as 70 (70 % 22.5 = 2.5, 70 / 22.5 truncates to
						// 3). increment is a field that is not reset, so the next run accelerates
						// from whatever value this stop left.
						if (increment < .5)
						{
							increment = .5;
						}

						Gear1Angle += increment;
						System.Threading.Thread.Sleep(10);
					}
					while (Gear1Angle % 22.5 >= 5 || ((int)(gear1Angle / 22.5) % 2 != 1));
				});
			}));
		}

		public void StopExecuting()
		{
			Dispatcher.BeginInvoke(new Action(() =>
			{
				isAnimatingView = false;
			}));
		}

		public void Arm()
		{
			Dispatcher.BeginInvoke(new Action(() =>
			{
				// The up storyboard runs only on a real transition, so repeated IsArmed = true
				// sets are no-ops.
				if (!isArmedView)
				{
					(ControlView as CommandTriggerView).sbPalitoUp.Begin();
					isArmedView = !isArmedView;
				}
			}));
		}

		public void Disarm()
		{
			Dispatcher.BeginInvoke(new Action(() =>
			{
				if (isArmedView)
				{
					isArmedView = !isArmedView;
					// The background task waits until the spin loop flag is cleared. If a spin was
					// running, it waits a further 600 ms before lowering.
					var task = Task.Factory.StartNew(() =>
					{
						var isAnimating = isAnimatingView;	
						while (isAnimatingView)
						{
							System.Threading.Thread.Sleep(10);
						}
						if(isAnimating)
							System.Threading.Thread.Sleep(600);

						// isArmedView is checked again after the waits, so re-arming in the
						// meantime cancels the down storyboard.
						if (!isArmedView)
							Dispatcher.BeginInvoke(new Action(() =>
							{
								(ControlView as CommandTriggerView).sbPalitoDown.Begin();
							}));
					});
				}
			}));
		}

		#endregion

		#region Constructor
		/// <summary>
		/// Default constructor of the CommandTriggerViewModel class
		/// </summary>
		public CommandTriggerViewModel()
		{
			// A new trigger starts with one event row (current value equals 0) and one task row
			// whose delete button is hidden.
			EventConditions = new List<EventRow>();
			TasksToExecute = new List<TaskRowBase>();
			ControlInstanceName = "TriggerControl1";
			
			var rowSample = new EventRow() { IsAndColumnVisibility = Visibility.Hidden, Val = 0, Operator = Operand.IsEqual };
			EventConditions.Add(rowSample);

			var taskRow = new TaskRow() { IsDeleteButtonVisisble = Visibility.Hidden };
			TasksToExecute.Add(taskRow);

			// Registering in CommandTriggerControls lets task rows in other triggers find this
			// instance by its ControlInstanceName.
			CommandTriggerControls.AddControl(this);
		}
		#endregion

		#region Methods

		public override void AddSymbolsToControl(IEnumerable<ProbeSymbol> symbols)
		{
			// Only the first symbol is kept; an empty sequence leaves Symbol null.
			Symbol = symbols.FirstOrDefault();
		}

		public override void UpdateSymbolsInControl(IEnumerable<ProbeSymbol> symbols)
		{
			// An empty sequence makes FirstOrDefault return null, and the resulting exception is
			// swallowed, so SymbolName keeps its previous value.
			try
			{
				SymbolName = symbols.FirstOrDefault().Name ?? "";
			}
			catch
            { 
                //Do nothing
            }
		}

		public override XElement GetXMLStructure(string fileName, bool isSaveAsCall)
		{
			string eventConditionsInBase64 = string.Empty;
			var arrayOfConditions = EventConditions.ToArray();
			var formatter = new BinaryFormatter();
			var stream = new MemoryStream();
			formatter.Serialize(stream, arrayOfConditions);
			stream.Seek(0, SeekOrigin.Begin);
			eventConditionsInBase64 = Convert.ToBase64String(stream.ToArray());

			string taskRowInBase64 = string.Empty;
			// Each task is copied into a plain TaskRowBase, so only the base fields listed here
			// are written.
			var arrayOfTaskRowBases = new TaskRowBase[TasksToExecute.Count];
			for (int i = 0; i < TasksToExecute.Count; i++)
			{
				arrayOfTaskRowBases[i] = new TaskRowBase() { Arguments = TasksToExecute[i].Arguments };
				// A task that points at this trigger is stored with an empty target name. On load,
				// SetControlProperties re-binds such rows to whichever instance reads them.
				if (TasksToExecute[i].Control == this)
				{
					arrayOfTaskRowBases[i].ControlToWhomWePointInstanceName = string.Empty;
				}
				else
				{
					arrayOfTaskRowBases[i].ControlToWhomWePointInstanceName = TasksToExecute[i].ControlToWhomWePointInstanceName;
				}
				arrayOfTaskRowBases[i].Location = TasksToExecute[i].Location;
				arrayOfTaskRowBases[i].ArmDisarm = TasksToExecute[i].ArmDisarm;
				arrayOfTaskRowBases[i].MemoryAddress = TasksToExecute[i].MemoryAddress;
				arrayOfTaskRowBases[i].TrackIndex = TasksToExecute[i].TrackIndex;
				arrayOfTaskRowBases[i].DelayTime = TasksToExecute[i].DelayTime;
				arrayOfTaskRowBases[i].TypeOfTaskIndex = TasksToExecute[i].TypeOfTaskIndex;
				arrayOfTaskRowBases[i].TypeOfTask = TasksToExecute[i].TypeOfTask;
				arrayOfTaskRowBases[i].ValueToWrite = TasksToExecute[i].ValueToWrite;
				arrayOfTaskRowBases[i].Volume = TasksToExecute[i].Volume;
			}
			var taskFormatter = new BinaryFormatter();
			var taskStream = new MemoryStream();
			taskFormatter.Serialize(taskStream, arrayOfTaskRowBases);
			taskStream.Seek(0, SeekOrigin.Begin);
			taskRowInBase64 = Convert.ToBase64String(taskStream.ToArray());

			// The output has the shape content(ControlType, Type) > definitions(Width, Height,
			// ControlInstanceName, EventConditionsArray, TasksToExecuteArray, IsArmed).
			// SetControlProperties expects that definitions element.
			var content = new XElement("content");
			var definitionsSection = new XElement("definitions");

			content.SetAttributeValue("ControlType", base.ControlModel.ControlType);
			content.SetAttributeValue("Type", base.ControlModel.SpecifigControlType);

			definitionsSection.SetAttributeValue("Width", base.ControlView.Width);
			definitionsSection.SetAttributeValue("Height", base.ControlView.Height);
			definitionsSection.SetAttributeValue("ControlInstanceName", ControlInstanceName);

			definitionsSection.SetAttributeValue("EventConditionsArray", eventConditionsInBase64);
			definitionsSection.SetAttributeValue("TasksToExecuteArray", taskRowInBase64);
			definitionsSection.SetAttributeValue("IsArmed", IsArmed);

			content.Add(definitionsSection);
			return content;
		}

		public void SetControlProperties(XElement xmlProperties)
		{
			// This assigns the backing field, so no ControlInstanceName change notification is
			// raised. A missing IsArmed attribute makes the bool cast throw.
			controlInstanceName = (string)xmlProperties.Attribute("ControlInstanceName");
			// Assigning through the property triggers Arm or Disarm on the view.
			IsArmed = (bool)xmlProperties.Attribute("IsArmed");

			string eventConditionsInBase64 = (string)xmlProperties.Attribute("EventConditionsArray");
			using (var stream = new MemoryStream())
			{
				var formatter = new BinaryFormatter();
				formatter.Binder = new CommandTriggerSerializationBinder();

				byte[] bytes = Convert.FromBase64String(eventConditionsInBase64);
				stream.Write(bytes, 0, bytes.Length);
				stream.Seek(0, SeekOrigin.Begin);
				// Deserialization happens before Clear, so a blob the binder rejects leaves the
				// existing event rows untouched. The lists are refilled in place rather than
				// replaced.
				var output = (EventRow[])formatter.Deserialize(stream);
				EventConditions.Clear();
				foreach (var item in output)
				{
					EventConditions.Add(item);
				}
			}

			string taskRowBasesInBase64 = (string)xmlProperties.Attribute("TasksToExecuteArray");
			using (var stream = new MemoryStream())
			{
				var formatter = new BinaryFormatter();
				formatter.Binder = new CommandTriggerSerializationBinder();

				byte[] bytes = Convert.FromBase64String(taskRowBasesInBase64);
				stream.Write(bytes, 0, bytes.Length);
				stream.Seek(0, SeekOrigin.Begin);
				var output = (TaskRowBase[])formatter.Deserialize(stream);
				TasksToExecute.Clear();
				foreach (var taskRowBase in output)
				{
					// An empty target name means the row targets this trigger. Any other row is
					// queued with the registry until a trigger with that instance name exists.
					if (string.IsNullOrEmpty(taskRowBase.ControlToWhomWePointInstanceName))
					{
						taskRowBase.Control = this;
					}
					else
					{
						CommandTriggerControls.AddUnreferencedTaskRowBase(taskRowBase);
					}
					TasksToExecute.Add(taskRowBase);
				}
			}

			// Queued rows are resolved only after every row of this trigger is loaded.
			CommandTriggerControls.CheckToSeeIfWeCanAddReferenceToUnreferencedRows();
		}

		public override void Update(ControlUpdate update)
		{
			if (update.Value == null)
				return;

			// Values whose byte count differs from the symbol size are dropped. When a debugger is
			// attached, execution breaks first.
			if (update.Value.Length != Symbol.SizeInBytes)
            {
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
                return;
            }

			long val = 0;

			// One byte is read unsigned, so 0xFF gives 255. Two bytes are read as a signed Int16
			// in machine byte order, so FF FF gives -1. Four bytes are read as an Int32. Anything
			// longer than four bytes throws NotSupportedException.
			if (update.Value.Length <= 1)
			{
				val = (long)update.Value[0];
			}
			else if (update.Value.Length <= 2)
			{
				val = (long)BitConverter.ToInt16(update.Value, 0);
			}
			else if (update.Value.Length <= 4)
			{
				val = (long)BitConverter.ToInt32(update.Value, 0);
			}
			else
			{
				throw new NotSupportedException();
			}

			// The values shift even while disarmed, so comparisons against the previous value are
			// meaningful as soon as the trigger is re-armed.
			LastValue = CurrentValue;
			CurrentValue = val;

			if (!IsArmed)
				return;

			// While a task run is in progress, new values cannot start another run.
			if (IsExecuting)
				return;


			var logicOutputs = EventConditions.Select(
				x => IsEventRowTrue(x, LastValue, CurrentValue)).ToArray();

			var finalLogicOutput = logicOutputs[0];

			// Rows combine strictly left to right with no precedence, and row 0's IsAnd is
			// ignored. With rows A, B (IsAnd = 1) and C (otherwise), the result is (A && B) || C.
			// For example, false, true, true gives true.
			for (int i = 1; i < eventConditions.Count; i++)
			{
				if (eventConditions[i].IsAnd == 1)
				{
					finalLogicOutput = finalLogicOutput && logicOutputs[i];
					continue;
				}
				else
				{
					finalLogicOutput = finalLogicOutput || logicOutputs[i];
					continue;
				}
			}

			if (finalLogicOutput == true)
			{
				ExecuteTrigger();
			}

		}

		private readonly double rate = 1.05;
		private double increment = .2;

		public void ExecuteTrigger()
		{
			if (!IsArmed)
				return;

			// The spin animation starts here, and the finally block below stops it.
			StartExecuting();
			IsExecuting = true;

			// The snapshot means edits to TasksToExecute during a run do not change the tasks
			// being executed.
			TaskRow[] taskToExecuteClone = TasksToExecute.Select(
				x =>
					new TaskRow()
					{
						TypeOfTaskIndex = x.TypeOfTaskIndex,
						TrackIndex = x.TrackIndex,
						Arguments = x.Arguments,
						ArmDisarm = x.ArmDisarm,
						Control = x.Control,
						ControlToWhomWePointInstanceName = x.ControlToWhomWePointInstanceName,
						DelayTime = x.DelayTime,
						IsDeleteButtonVisisble = Visibility.Visible,
						Location = x.Location,
						MemoryAddress = x.MemoryAddress,
						TypeOfTask = x.TypeOfTask,
						ValueToWrite = x.ValueToWrite,
						Volume = x.Volume
					}
				).ToArray();

			var task = Task.Factory.StartNew(() =>
			{
				try
				{
				foreach (var taskToExecute in taskToExecuteClone)
				{
					// Each task waits its own DelayTime before running, and the tasks run one
					// after another.
					System.Threading.Thread.Sleep(taskToExecute.DelayTime);
					switch (taskToExecute.TypeOfTask)
					{
						case TaskType.StartExe:
                            try
                            {
                                // A launch failure is ignored and the remaining tasks still run.
                                Process.Start(taskToExecute.Location, taskToExecute.Arguments ?? "");
                            }
                            catch
                            {
                                //Do nothing
                            }
							break;
						case TaskType.PlayAudio:
							{
								taskToExecute.PlaySelectedTrack();
								break;
							}
						case TaskType.ArmOrDisarmControl:
							var control = (taskToExecute.Control as CommandTriggerViewModel);
							// ArmDisarm 0 arms the target trigger, and any other value disarms it.
							if (taskToExecute.ArmDisarm == 0)
							{
								control.IsArmed = true;
							}
							else
							{
								control.IsArmed = false;
							}
							break;
						case TaskType.TriggerControl:
                            (taskToExecute.Control as CommandTriggerViewModel).ExecuteTrigger();
							break;
						case TaskType.WriteValue:
							var memoryAddress = taskToExecute.MemoryAddress;
							// An address such as "0x1F00" becomes "1F00". A decimal address such
							// as "4096" is converted to hex "1000".
							if (Regex.Match(memoryAddress, "^0x").Success)
							{
								memoryAddress = memoryAddress.Substring(2);
							}
							else
							{
								memoryAddress = (int.Parse(memoryAddress)).ToString("X");
							}
							// ValueToWrite is a comma list of byte values, each in hex or decimal.
							// For example, "0x10, 32" becomes {0x10, 0x20}, and the symbol size is
							// the number of bytes.
							var valuesToWriteInHex = taskToExecute.ValueToWrite.Split(',').Select(x => x.Trim()).ToArray();
							var valuesToWriteInByteArray = new byte[valuesToWriteInHex.Length];
							for (int i = 0; i < valuesToWriteInByteArray.Length; i++)
							{
								if (Regex.Match(valuesToWriteInHex[i], "^0x").Success)
								{
									valuesToWriteInByteArray[i] =
										byte.Parse(valuesToWriteInHex[i].Substring(2), System.Globalization.NumberStyles.HexNumber);
								}
								else
								{
									valuesToWriteInByteArray[i] = byte.Parse(valuesToWriteInHex[i]);
								}
							}

							var probeSymbol = new ProbeSymbol(valuesToWriteInByteArray.Length, memoryAddress
								                                  , "struct", SymbolType.Native, false);
							PerformWrite(probeSymbol, valuesToWriteInByteArray);
							break;
						default:
							throw new NotSupportedException();
					}
				}
				}
				finally
				{
					// This runs even when a task throws, so the animation stops and Update can
					// trigger again. An exception ends the remaining tasks of this run.
					StopExecuting();
					IsExecuting = false;
				}
			});
		}

		bool IsEventRowTrue(EventRow logic, long lastValue, long curValue)
		{
			//check left hand
			long leftHand;
			// CurOrLastValue 0 selects the current value for the left side; any other value
			// selects the previous one.
			if (logic.CurOrLastValue == 0)
			{
				leftHand = curValue;
			}
			else
			{
				leftHand = lastValue;
			}

			//check right hand
			long rightHand;
			// The right side is the row's constant Val, the current value, or otherwise the
			// previous value. For example, left = previous, right = current, and IsLess with 3
			// then 7 gives true, which detects a rise.
			if (logic.CurOrLastValue2 == (int)EventType.RequiredValue)
			{
				rightHand = logic.Val;
			}
			else if (logic.CurOrLastValue2 == (int)EventType.CurValue)
			{
				rightHand = curValue;
			}
			else
			{
				rightHand = lastValue;
			}

			switch (logic.Operator)
			{
				case Operand.IsEqual:
					if (leftHand == rightHand)
					{
						return true;
					}
					else
					{
						return false;
					}
				case Operand.IsLess:
					if (leftHand < rightHand)
					{
						return true;
					}
					else
					{
						return false;
					}
				case Operand.IsGreater:
					if (leftHand > rightHand)
					{
						return true;
					}
					else
					{
						return false;
					}
				case Operand.IsLessThanOrEqual:
					if (leftHand <= rightHand)
					{
						return true;
					}
					else
					{
						return false;
					}
				case Operand.IsGreaterThanOrEqual:
					if (leftHand >= rightHand)
					{
						return true;
					}
					else
					{
						return false;
					}
				// An unknown operator makes the row evaluate to false.
				default:
					return false;
			}
		}

		/// <summary>
		/// 22.5 satisfies the stop condition of the final animation loop, so the gears start in a
		/// resting position.
		/// </summary>
		private double gear1Angle = 22.5;
		private double gear2Angle;
		private double zoom;
		public string SymbolName = string.Empty;
		private bool isArmed = true;

		#endregion

		#region Properties

		public string ControlInstanceName
		{
			get { return controlInstanceName; }
			set
			{
				controlInstanceName = value;
				OnPropertyChanged("ControlInstanceName");
			}
		}

		public List<EventRow> EventConditions
		{
			get { return eventConditions; }
			set
			{
				eventConditions = value;
				OnPropertyChanged("EventConditions");
			}
		}

		public List<TaskRowBase> TasksToExecute
		{
			get { return tasksToExecute; }
			set
			{
				tasksToExecute = value;
				OnPropertyChanged("TasksToExecute");
			}
		}

		public bool IsArmed
		{
			get { return isArmed; }
			// Every set calls Arm or Disarm, and those do nothing if the view already matches.
			set
			{
				isArmed = value;
				if (isArmed)
				{
					Arm();
				}
				else
				{
					Disarm();
				}
				OnPropertyChanged("IsArmed");
			}
		}

		private void PerformWrite(ProbeSymbol assignedSymbol, byte[] valueToWrite)
		{
			// The write is sent for this control's screen, tagged with the Write task type.
			SendSymbolsToSymbolsDispatcher.Instance.SendSymbolsToCommunications(assignedSymbol, this, ControlModel.GetNode().ScreenId, Caltalix.Ucprobe.Common.Definitions.TargetTaskType.TaskType.Write, 0, valueToWrite, false, false, true);
		}

		#endregion

		/// <summary>
		/// Restricts deserialization of stored trigger data to the trigger model types and simple values.
		/// </summary>
		private sealed class CommandTriggerSerializationBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				// A type that cannot be resolved or is not allowed raises SerializationException,
				// which makes Deserialize fail.
				var type = Type.GetType(typeName + ", " + assemblyName);
				if (type == null || !IsAllowed(type))
				{
					throw new SerializationException("Type is not allowed: " + typeName);
				}
				return type;
			}

			/// <summary>
			/// Arrays are checked by their element type, so EventRow[] is checked as EventRow.
			/// List&lt;T&gt; is checked by its type arguments. Anything that is not a simple value
			/// type, string, decimal, DateTime, TimeSpan or Guid must come from EventRow's assembly
			/// and namespace.
			/// </summary>
			private static bool IsAllowed(Type type)
			{
				if (type.IsArray)
					return IsAllowed(type.GetElementType());

				if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
					|| type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Guid))
					return true;

				if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
					return type.GetGenericArguments().All(IsAllowed);

				return type.Assembly == typeof(EventRow).Assembly && type.Namespace == typeof(EventRow).Namespace;
			}
		}
	}
}
