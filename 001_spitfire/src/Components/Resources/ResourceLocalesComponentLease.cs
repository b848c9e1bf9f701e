/*
 * Adds no members; all behaviour comes from Default over IResourceLocalesComponent.
 */
using TrueClarity.Extensibility.ComponentModel;
using TrueClarity.Extensibility.ComponentModel.ComponentLocatorLease;

namespace Spitfire.Components.Resources
{
	public class ResourceLocalesComponentLease : Default<IResourceLocalesComponent>
	{
	}
}
