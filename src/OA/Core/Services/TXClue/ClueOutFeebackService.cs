namespace OA.Core.Services.TXClue
{
}
