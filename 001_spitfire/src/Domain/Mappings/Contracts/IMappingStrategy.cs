/*
 * Converts one field's values between import form, stored internal form, a resource key and
 * localized display text; ReligionMappingStrategy implements it.
 */
namespace Spitfire.Domain.Mappings.Contracts
{
    public interface IMappingStrategy
    {
        T GetInternalRepresentation<T>(T externalRepresentation);
        T GetExternalRepresentation<T>(T internalRepresentation);
        string GetResourceKey<T>(T internalValue);
        string GetDisplayRepresentation<T>(T internalValue);   
    }
}
