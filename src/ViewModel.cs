/*
 * View-model classes for a WPF batch file-conversion screen; each setter raises PropertyChanged so
 * bound controls refresh. DataViewModel holds the state of one run: the source folder, output
 * path, file list, progress, count text and a processing flag. The two read-only properties,
 * bEnableUI and strConvertingProgress, are recomputed on every read, so the setters of their
 * inputs also announce them. FileListItemViewModel holds one file's paths and status, and
 * DataViewModel scans these items for completed ones when processing ends.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;

namespace EvvoZa
{
	class ViewModel : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string strPropertyName)
		{
			// Copying the event to a local first means a handler removed on another thread between
			// the null check and the call cannot cause a null reference.
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(strPropertyName));
		}
	}

	class DataViewModel : ViewModel
	{
		bool m_bProcessing = false;
		double m_dbPercentage = 0;
		string m_strTSFolder = "";
		string m_strMP4Path = "";
		ObservableCollection<FileListItemViewModel> m_TSList = new ObservableCollection<FileListItemViewModel>();
		string m_strConvertCount = "0/0";
		string m_strProcessingFileName = "";
		bool m_bCanClearCompleted = false;

		public bool bProcessing
		{
			get
			{
				return m_bProcessing;
			}

			set
			{
                // The list is rescanned only on the change from processing to idle, so items
                // finished during the run enable clearing; starting or repeating a value skips the
                // scan.
                if (m_bProcessing == true && value == false)
				    CanClearCompleted();
				m_bProcessing = value;
				OnPropertyChanged("bProcessing");

                // bEnableUI has no setter of its own, so its change is announced here whenever its
                // source flag changes.
                OnPropertyChanged("bEnableUI");
			}
		}

        public bool bEnableUI
        {
            get
            {
                return !m_bProcessing;
            }
        }

		public double dbPercentage
		{
			get
			{
				return m_dbPercentage;
			}

			set
			{
				m_dbPercentage = value;
				OnPropertyChanged("dbPercentage");

                OnPropertyChanged("strConvertingProgress");
			}
		}

		public string strTSFolder
		{
			get
			{
				return m_strTSFolder;
			}

			set
			{
				m_strTSFolder = value;
				OnPropertyChanged("strTSFolder");
			}
		}

		public string strMP4Path
		{
			get
			{
				return m_strMP4Path;
			}

			set
			{
				m_strMP4Path = value;
				OnPropertyChanged("strMP4Path");
			}
		}

        public ObservableCollection<FileListItemViewModel> TSList
		{
			get
			{
				return m_TSList;
			}

			set
			{
				// This is a reference comparison, so assigning the same collection instance raises
				// no notification.
				if (m_TSList == value)
					return;

				m_TSList = value;
				OnPropertyChanged("TSList");
			}
		}

		public string strConvertCount
		{
			get
			{
				return m_strConvertCount;
			}

			set
			{
				m_strConvertCount = value;
				OnPropertyChanged("strConvertCount");
			}
		}

		public string strProcessingFileName
		{
			get
			{
				return m_strProcessingFileName;
			}

			set
			{
				m_strProcessingFileName = value;
				OnPropertyChanged("strProcessingFileName");

                OnPropertyChanged("strConvertingProgress");
			}
		}

        public string strConvertingProgress
        {
            get
            {
                // The looked-up resource is used as the format string, with the file name as
                // argument 0 and the percentage as argument 1; if the resource is absent, the null
                // format makes String.Format throw.
                return String.Format((Application.Current.TryFindResource("LAB_CONVERTING_PROGRESS") as string), strProcessingFileName, dbPercentage);
            }
        }

		public bool bCanClearCompleted
		{
			get
			{
				return m_bCanClearCompleted;
			}

			set
			{
				m_bCanClearCompleted = value;
				OnPropertyChanged("bCanClearCompleted");
			}
		}

		/// <summary>
		/// Stops at the first item with bCompleted set; a null or empty list yields false. The
		/// result is also stored in bCanClearCompleted so bound controls update.
		/// </summary>
		public bool CanClearCompleted()
		{
			bool bCanClear = false;
			if (m_TSList != null)
			{
				foreach (FileListItemViewModel obj in m_TSList)
				{
					if (obj.bCompleted == true)
					{
						bCanClear = true;
						break;
					}
				}
			}

			bCanClearCompleted = bCanClear;
			return bCanClear;
		}
	}

	class FileListItemViewModel : ViewModel
	{
		string m_strFilePath = "";
		string m_strSavePath = "";
		bool m_bCompleted = false;
        bool m_bConverting = false;
		CONVERT_STATUS m_eStatus = CONVERT_STATUS.NONE;

		public bool bCompleted
		{
			get
			{
				return m_bCompleted;
			}

			set
			{
				m_bCompleted = value;
				OnPropertyChanged("bCompleted");
			}
		}

        public bool bConverting
        {
            get
            {
                return m_bConverting;
            }

            set
            {
                m_bConverting = value;
                OnPropertyChanged("bConverting");
            }
        }

		public string strFilePath
		{
			get
			{
				return m_strFilePath;
			}

			set
			{
				m_strFilePath = value;
				OnPropertyChanged("strFilePath");
			}
		}

		public string strSavePath
		{
			get
			{
				return m_strSavePath;
			}

			set
			{
				m_strSavePath = value;
				OnPropertyChanged("strSavePath");
			}
		}

		public CONVERT_STATUS eStatus
		{
			get
			{
				return m_eStatus;
			}

			set
			{
				m_eStatus = value;
				OnPropertyChanged("eStatus");
			}
		}
	}

	/// <summary>
	/// A new item starts at NONE, the enum's default value.
	/// </summary>
	enum CONVERT_STATUS
	{
		NONE,
		COMPLETED,
		FAILED,
		PROCESSING
	}
}
