namespace MelriVik.Omni.Domain.Services.Loyalty.Members
{
    // TransactionService imports this namespace without using a type from it.
}
