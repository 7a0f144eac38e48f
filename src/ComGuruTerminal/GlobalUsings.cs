global using System.Collections.ObjectModel;
global using Oblafen.ViewModels;
