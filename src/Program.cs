/*
 * Configures and starts the web API. It binds JwtSettings, adds JWT bearer authentication, and
 * registers controllers, a memory cache, the HTTP context accessor and the export factory. It also
 * scans the assembly that holds EntityBase and registers service classes as scoped. After Build,
 * it goes through each connection string: it makes sure the SQLite file's folder exists, then
 * hands BaseService.CreateTables the entity types of the matching namespace. Only then does it add
 * authentication, authorization and the controller routes and run.
 */
using System;
using System.IO;
using System.Linq;
using Melriria.DotNetCore.Tools;
using Melriria.DotNetCore.Tools.Offices;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Builder;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.IdentityModel.Tokens;
using OA.Core.Entitys;
using OA.Core.Services;
using OA.WebApi.Helper;

var builder = WebApplication.CreateBuilder(args);
// The settings are read once here so the bearer options below can take the issuer, audience and
// key from them.
var jwtSettings = builder.Configuration.GetSection(nameof(JwtSettings)).Get<JwtSettings>();

builder.Services.AddControllers();
builder.Services.Configure<JwtSettings>(builder.Configuration.GetSection(nameof(JwtSettings)));
builder.Services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme).AddJwtBearer(options =>
{
    // Turning off inbound mapping keeps claim types exactly as written in the token, so a claim
    // named Role is read back under that name.
    options.MapInboundClaims = false;
    options.TokenValidationParameters = new TokenValidationParameters
    {
        ValidIssuer = jwtSettings.Issuer,
        ValidAudience = jwtSettings.Audience,
        IssuerSigningKey = jwtSettings.SigningKey
    };
});
builder.Services.AddMemoryCache();
builder.Services.AddHttpContextAccessor();
builder.Services.AddScoped<IExportFactory, ExportFactory>();

// 服务：各库的 XxxServiceBase<> 与具名的 XxxService
var types = typeof(EntityBase).Assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract).ToList();
// Only classes in OA.Core.Services namespaces qualify. The name must end in Service, or in
// ServiceBase`1, which is how the runtime names a class with one type parameter, such as
// XxxServiceBase<T>. Comparisons are ordinal, so case must match.
foreach (var type in types.Where(t => t.Namespace?.StartsWith("OA.Core.Services", StringComparison.Ordinal) == true && (t.Name.EndsWith("ServiceBase`1", StringComparison.Ordinal) || t.Name.EndsWith("Service", StringComparison.Ordinal))))
{
    builder.Services.AddScoped(type);
}

var app = builder.Build();

// 每个库：建目录，按 OA.Core.Entitys.{库名} 下的实体建缺少的表
foreach (var connection in app.Configuration.GetSection("ConnectionStrings").GetChildren())
{
    // Data Source may be relative. GetFullPath resolves it against the current directory, and
    // CreateDirectory does nothing when the folder already exists. This matters because SQLite can
    // create a missing .db file but not a missing folder.
    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(new SqliteConnectionStringBuilder(connection.Value).DataSource)));
    // The key of the connection string doubles as the namespace suffix, and the match is exact.
    // For example, the key SummaryData takes entities in OA.Core.Entitys.SummaryData but not in a
    // sub-namespace of it.
    BaseService.CreateTables(connection.Value, types.Where(t => t.Namespace == "OA.Core.Entitys." + connection.Key && t.IsSubclassOf(typeof(EntityBase))));
}

// Authentication has to come before authorization, so that the user from the bearer token is
// already set when endpoint authorization is checked.
app.UseAuthentication();
app.UseAuthorization();
app.MapControllers();
app.Run();
