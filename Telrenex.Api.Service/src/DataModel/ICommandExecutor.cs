/*
 * Sends composite queries, layer commands, layer creation, raw JSON or an action. Every method
 * takes a configuration flag, and all but Execute also take a composite id.
 */
using System;
using Telrenex.Api.Service.DataModel.Query;

namespace Telrenex.Api.Service.DataModel
{
    public interface ICommandExecutor
    {
        void ExecuteCompositeCommand(QueryBase query, int compositeId, bool configuration);
        void ExecuteLayerCommand(LayerCommand cmd, int compositeId, bool configuration);
        void ExecuteCreateLayerCommand(Layer layer, int compositeId, bool configuration);
        void ExecuteJsonCommand(string json, int compositeId, bool configuration);
        void Execute(Action action, bool configuration);
    }
}
