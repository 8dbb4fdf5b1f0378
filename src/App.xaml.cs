using System.Windows;

namespace Raldelio {
    public partial class App : Application {
    }
}
