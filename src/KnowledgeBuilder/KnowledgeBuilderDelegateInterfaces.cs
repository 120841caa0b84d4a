using KBGeneralTask.DataSource;
namespace KnowledgeBuilder{
}
