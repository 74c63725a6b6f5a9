-- SylaTroLibrary database
CREATE TABLE [dbo].[Customers] ([Id] uniqueidentifier NOT NULL PRIMARY KEY, [Name] nvarchar(50) NULL, [LastName] nvarchar(50) NULL)
GO
CREATE TABLE [dbo].[ExamCategories] ([Id] uniqueidentifier NOT NULL PRIMARY KEY, [Name] nvarchar(50) NULL)
GO
CREATE TABLE [dbo].[Exams] ([Id] uniqueidentifier NOT NULL PRIMARY KEY, [Name] nvarchar(50) NULL,
    [ExamCategoryId] uniqueidentifier NULL REFERENCES [dbo].[ExamCategories] ([Id]))
GO
-- KindSQLRepository inserts without a column list: keep the columns in this order.
CREATE TABLE [dbo].[Kinds] ([Id] uniqueidentifier NOT NULL PRIMARY KEY, [Title] varchar(50) NULL, [Description] varchar(250) NULL)
GO
CREATE TABLE [dbo].[ChatMessages] ([Id] uniqueidentifier NOT NULL PRIMARY KEY)
GO
CREATE TABLE [dbo].[Images] ([Id] uniqueidentifier NOT NULL PRIMARY KEY, [Image] varbinary(max) NOT NULL, [ImageType] nvarchar(10) NOT NULL)
GO
-- SylatroImageHandler reads Image, then ImageType, on a sequential reader.
CREATE PROCEDURE [dbo].[usp_Images_getone] @Id uniqueidentifier
AS
    SELECT [Image], [ImageType] FROM [dbo].[Images] WHERE [Id] = @Id
GO
