using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LClassWin.LClassProject
{
	/// <summary>
	/// ChoiceTaskList maintains a list of types and number of
	/// tasks (with respect to the data file attached to this project (and thus there
	/// is never an update to the data file).
	/// </summary>
	public class ChoiceTaskList
	{
		ArrayList aoTaskInfo = new ArrayList();

		/// <summary>
		/// Gets or sets the list of tasks
		/// </summary>
		public ChoiceTaskListItem[] Tasks
		{
			// Returns a copy, so changing the array does not change the list.
			get
			{
				if(aoTaskInfo.Count == 0)
					return new ChoiceTaskListItem[0];

				ChoiceTaskListItem[] aItems = new ChoiceTaskListItem[aoTaskInfo.Count];
				aoTaskInfo.CopyTo(aItems);
				return aItems;
			}
			set
			{
				// The setter appends to the existing items instead of replacing them.
				// XmlSerializer relies on this to rebuild the list into a new object.
				foreach(ChoiceTaskListItem item in value)
				{
					this.Add(item);
				}
			}
		}

		/// <summary>Gets or sets a particular task
		/// </summary>
		[XmlIgnore]
		public ChoiceTaskListItem this[int iIdx]
		{
			get
			{
				return (ChoiceTaskListItem)aoTaskInfo[iIdx];
			}
			set
			{
				aoTaskInfo[iIdx] = value;
			}
		}

		/// <summary>
		/// Get the current number of tasks
		/// </summary>
		[XmlIgnore]
		public int TaskCount
		{
			get
			{
				return aoTaskInfo.Count;
			}
		}

		/// <summary>
		/// Gets the number of tasks included in the estimation
		/// </summary>
		[XmlIgnore]
		public int IncludedTaskCount
		{
			get
			{
				int i = 0;
				foreach(ChoiceTaskListItem ctli in aoTaskInfo)
				{
					// A task counts only if its IncludeTask flag is set.
					if(ctli.IncludeTask)
						i++;
				}
				return i;
			}
		}

		/// <summary>
		/// Adds a new item
		/// </summary>
		/// <param name="item">The ChoiceTaskListItem to add</param>
		/// <returns>The index of the newly added item</returns>
		public int Add(ChoiceTaskListItem item)
		{
			return aoTaskInfo.Add(item);
		}

		/// <summary>
		/// Removes an item
		/// </summary>
		/// <param name="iTask">The item to remove</param>
		public void Remove(int iTask)
		{
			aoTaskInfo.RemoveAt(iTask);
		}

		/// <summary>
		/// Removes all tasks
		/// </summary>
		public void RemoveAll()
		{
			aoTaskInfo.Clear();
		}

		/// <summary>
		/// An information structure for one task
		/// </summary>
		public class ChoiceTaskListItem
		{
			/// <summary>
			/// Task Label (i.e. CBC, BTL, ACBC, etc...)
			/// </summary>
			public string TaskLabel;

			/// <summary>
			/// Task Type
			/// </summary>
			public ChoiceTaskType TaskType;

			/// <summary>
			/// Include/exclude selection
			/// </summary>
			public bool IncludeTask;

			/// <summary>
			/// Default ctor to satisfy serialization needs
			/// </summary>
			public ChoiceTaskListItem() {}
			
			/// <summary>
			/// Main ctor
			/// </summary>
			public ChoiceTaskListItem(string strLabel, ChoiceTaskType enumType, bool bInclude)
			{
				// string.Copy throws when strLabel is null.
				TaskLabel = string.Copy(strLabel);
				TaskType = enumType;
				IncludeTask = bInclude;
			}
		}
	}
}
