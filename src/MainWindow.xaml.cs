/*
 * Constructs the main window and loads its XAML-defined layout through InitializeComponent.
 */
namespace EvvoZa
{
	public partial class MainWindow
	{
		public MainWindow()
		{
			InitializeComponent();
		}
	}
}
