using Oblafen.Applications.ControlObjects.Collections;

namespace ComGuruTerminal.Responses;

/// <summary>
/// The stored auto responses, checked against received data.
/// </summary>
public interface IResponseService : ICollectionService<AutoResponse>
{
}
