// Stand-in for the host platform: a watch of one variable of an online application.
namespace _3S.ElreVia.Core.Online
{
    public class OnlineVarRef : IOnlineVarRef6
    {
        private readonly OnlineApplication _application;

        internal OnlineVarRef(OnlineApplication application, string expression)
        {
            _application = application;
            Expression = expression;
        }

        public string Expression { get; }

        /// <summary>The variable's value; null until the application is logged in and the variable has one.</summary>
        public object Value => _application.IsLoggedIn && _application.TryGetValue(Expression, out object value) ? value : null;

        public VarRefState State => !_application.IsLoggedIn ? VarRefState.NotLoggedIn
            : _application.TryGetValue(Expression, out object _) ? VarRefState.Good : VarRefState.Unknown;

        public object PreparedValue { get; set; }

        public event OnlineVarRefEventHandler Changed;

        internal void RaiseChanged() => Changed?.Invoke(this);
    }
}
