namespace K.WindowShell.ViewModels
{
}
