/*
 * Base for modules that receive network messages and run commands. A command that arrives while
 * the subclass says it cannot execute is stored in the module's own cache, and the subclass is
 * notified through OnCommandCached. ProcessCachedCommands later replays those stored commands.
 * Startup registers the module as a message listener through SetupModuleMVC. The default
 * InternalProcessCommand dispatches only Custom commands.
 */
using System.Collections.Generic;

public abstract class ASteinModuleBase : IMessageListener
{
    public abstract SteinModuleId ModuleID { get; }

    public abstract bool OnMessage(MessageBase message);

    public virtual void Startup(object param = null)
    {
        SetupModuleMVC();
    }

    public virtual void Terminate(object param = null)
    {

    }

    protected ModuleCommandCache _commandCachae = new ModuleCommandCache();

    public virtual void ExecuteCommand(AModuleCommandBase command)
    {
        // The subclass decides readiness; while it returns false, commands are kept per module ID
        // instead of being run.
        if(CanExecuteCommand())
        {
            InternalProcessCommand(command);
        }
        else
        {
            _commandCachae.CacheCommand(command);
            OnCommandCached();
        }
    }

    protected abstract bool CanExecuteCommand();

    protected void ProcessCachedCommands()
    {
        // Retrieving removes this module's entry from the cache, so each stored command is
        // replayed at most once.
        IEnumerable<AModuleCommandBase> existingCalls = _commandCachae.RetrievesCommands(this.ModuleID);
        foreach(AModuleCommandBase existingCall in existingCalls)
        {
            InternalProcessCommand(existingCall);
        }
    }

    protected abstract void OnCommandCached();

    protected virtual void InternalProcessCommand(AModuleCommandBase command)
    {
        // UI and SceneUI commands do nothing here unless a subclass overrides this method.
        switch(command.commandType)
        {
            case AModuleCommandBase.CommandType.Custom:
                this.ProcessCustomCommand(command as CustomModuleCommand);
                break;
        }
    }

    protected abstract void ProcessCustomCommand(CustomModuleCommand command);

    protected virtual void SetupModuleMVC()
    {
        NetworkManager.GetInstance().AddMessageListener(this);
    }

    public virtual ASteinUIBase GetOpennedUi(int index)
    {
        return null;
    }
}
